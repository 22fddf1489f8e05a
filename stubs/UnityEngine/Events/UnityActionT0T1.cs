// Stand-in for Unity's UnityAction<T0, T1> (UnityEngine.Events): a callback with two arguments (SceneManager.sceneLoaded).
namespace UnityEngine.Events;

/// <summary>A callback with two arguments.</summary>
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
