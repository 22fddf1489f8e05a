// Stand-in for Unity's UnityAction<T0> (UnityEngine.Events): a callback with one argument.
namespace UnityEngine.Events;

/// <summary>A callback with one argument.</summary>
public delegate void UnityAction<T0>(T0 arg0);
