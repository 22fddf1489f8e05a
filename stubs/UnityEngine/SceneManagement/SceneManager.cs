// Stand-in for Unity's SceneManager (UnityEngine.SceneManagement): loads scenes with the builders registered in EngineHost.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement;

/// <summary>
/// Scene loading. LoadScene is processed at the start of the next frame: a load destroys every live root not
/// kept with DontDestroyOnLoad, runs the scene's builder (Awake/OnEnable deferred until it returns), then raises
/// sceneLoaded; the new objects get Start in that same frame.
/// </summary>
public static class SceneManager
{
    static readonly Dictionary<string, Action> sBuilders = new Dictionary<string, Action>();
    static readonly List<(string name, LoadSceneMode mode)> sPending = new List<(string, LoadSceneMode)>();
    static readonly List<Scene> sLoaded = new List<Scene>();
    static Scene sActive;
    static int sHandles;

    public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

    public static Scene GetActiveScene() => sActive;

    public static Scene GetSceneByName(string name) => sLoaded.Find(s => s.name == name);

    public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

    public static void LoadScene(string sceneName, LoadSceneMode mode) => sPending.Add((sceneName, mode));

    internal static void Register(string name, Action build) => sBuilders[name] = build;

    internal static void ProcessPending()
    {
        var pending = sPending.ToArray();
        sPending.Clear();
        foreach (var (name, mode) in pending)
        {
            EngineHost.DestroySceneObjects();
            sLoaded.Clear();
            var scene = new Scene(name, ++sHandles);
            sLoaded.Add(scene);
            sActive = scene;
            EngineHost.Defer(() =>
            {
                if (sBuilders.TryGetValue(name, out Action build))
                {
                    build();
                }
                else
                {
                    Debug.LogWarning("Scene '" + name + "' has no builder registered; loaded an empty scene");
                }
            });
            EngineHost.Guard(() => sceneLoaded?.Invoke(scene, mode));
        }
    }

    internal static void Clear()
    {
        sBuilders.Clear();
        sPending.Clear();
        sLoaded.Clear();
        sActive = default;
        sceneLoaded = null;
    }
}
