// Stand-in for Unity's UnityAction (UnityEngine.Events): a callback without arguments.
namespace UnityEngine.Events;

/// <summary>A callback without arguments.</summary>
public delegate void UnityAction();
