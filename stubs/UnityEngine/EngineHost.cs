// Stand-in for Unity's player (UnityEngine): the controls a test or the example uses to play the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// The player loop and the object registry. Frame order: time, posted actions, pending scene load, input,
/// Start, Update, coroutines, Invoke timers, LateUpdate, end-of-frame coroutines, pending Destroys.
/// </summary>
public static class EngineHost
{
    /// <summary>A pending Invoke or InvokeRepeating.</summary>
    sealed class Invocation
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float rate;
    }

    static readonly List<GameObject> sObjects = new List<GameObject>();
    static readonly List<Action> sPosted = new List<Action>();
    static readonly List<MonoBehaviour> sPendingStarts = new List<MonoBehaviour>();
    static readonly List<MonoBehaviour> sDeferred = new List<MonoBehaviour>();
    static readonly List<(Object obj, double due)> sDestroys = new List<(Object, double)>();
    static readonly List<Invocation> sInvokes = new List<Invocation>();
    static readonly Dictionary<(Type, string, bool), MethodInfo> sMethods = new Dictionary<(Type, string, bool), MethodInfo>();
    static int sDeferDepth;
    static bool sInFrame;
    static bool sEndOfFrame;

    public static float DeltaTime { get; set; } = 0.1f;
    public static event Action Resetting;
    public static bool QuitRequested { get; internal set; }
    public static List<string> Logs { get; } = new List<string>();
    public static List<Exception> Exceptions { get; } = new List<Exception>();
    public static bool LogToConsole { get; set; } = true;

    internal static bool BeforeEndOfFrame => sInFrame && !sEndOfFrame;

    public static void Reset()
    {
        sInFrame = false;
        LiveRoots(true).ForEach(DestroyNow);
        sObjects.Clear();
        sPosted.Clear();
        sPendingStarts.Clear();
        sDeferred.Clear();
        sDestroys.Clear();
        sInvokes.Clear();
        Coroutine.sRunning.Clear();
        sDeferDepth = 0;
        DeltaTime = 0.1f;
        QuitRequested = false;
        Logs.Clear();
        Exceptions.Clear();
        Time.Clear();
        Input.Clear();
        PlayerPrefs.DeleteAll();
        Resources.Clear();
        SceneManager.Clear();
        Social.Clear();
        Random.InitState(0);
        Resetting?.Invoke();
    }

    public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

    // A GameObject registered as a resource becomes a prefab asset (no longer in the scene).
    public static void RegisterResource(string path, Object asset)
    {
        if (asset is GameObject go && !go.transform.root.gameObject.mAssetRoot)
        {
            go.transform.root.gameObject.mAssetRoot = true;
            SyncTree(go.transform.root.gameObject);
        }
        Resources.Add(path, asset);
    }

    public static GameObject CreatePrefab(string name) => new GameObject(name) { mAssetRoot = true };

    public static void Build(Action build) => Defer(build);

    public static void PressKey(KeyCode key) => Input.Press(key);

    public static void Post(Action action) => sPosted.Add(action);

    public static void RunFrames(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Frame();
        }
    }

    // Runs frames until this much unscaled time has passed (so a timeScale of 0 cannot stall it).
    public static void RunSeconds(float seconds)
    {
        double end = Time.sUnscaledTime + seconds;
        while (Time.sUnscaledTime + 1e-4 < end && DeltaTime > 0f)
        {
            Frame();
        }
    }

    static void Frame()
    {
        if (sInFrame)
        {
            throw new InvalidOperationException("RunFrames called from inside a frame");
        }
        sInFrame = true;
        sEndOfFrame = false;
        try
        {
            Time.Advance(DeltaTime);
            Action[] posted = sPosted.ToArray();
            sPosted.Clear();
            Array.ForEach(posted, Guard);
            SceneManager.ProcessPending();
            Input.NextFrame();
            MonoBehaviour[] starts = sPendingStarts.ToArray();
            sPendingStarts.Clear();
            foreach (MonoBehaviour b in starts)
            {
                if (!b.mStarted && b.mEnabledCalled && !b.mDestroyed)
                {
                    b.mStarted = true;
                    if (Call(b, "Start", null, false) is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            // This stub sends only Update and LateUpdate each frame, unlike Unity, which also
            // calls FixedUpdate on each physics step; FixedUpdate never runs here.
            SendToStarted("Update");
            Coroutine.ResumeDue(false);
            foreach (Invocation inv in sInvokes.ToArray())
            {
                if (sInvokes.Contains(inv) && inv.due <= Time.sTime + 1e-4)
                {
                    inv.due += inv.rate;
                    if (inv.rate <= 0f)
                    {
                        sInvokes.Remove(inv);
                    }
                    Call(inv.owner, inv.method, null, false);
                }
            }
            SendToStarted("LateUpdate");
            sEndOfFrame = true;
            Coroutine.ResumeDue(true);
            foreach (var d in sDestroys.ToArray())
            {
                if (d.due <= Time.sTime + 1e-4 && sDestroys.Remove(d))
                {
                    DestroyNow(d.obj);
                }
            }
        }
        finally
        {
            sInFrame = false;
            sEndOfFrame = false;
        }
    }

    // Sends Update/LateUpdate to the started, enabled scripts of active objects (a snapshot taken first).
    static void SendToStarted(string message)
    {
        var list = new List<MonoBehaviour>();
        foreach (GameObject go in sObjects)
        {
            foreach (Component c in go.mComponents)
            {
                if (c is MonoBehaviour b && b.mStarted && b.mEnabledCalled && FindMethod(b.GetType(), message, false) is not null)
                {
                    list.Add(b);
                }
            }
        }
        foreach (MonoBehaviour b in list)
        {
            if (b.mEnabledCalled && !b.mDestroyed)
            {
                Call(b, message, null, false);
            }
        }
    }

    internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
    {
        sInvokes.Add(new Invocation { owner = owner, method = method, due = Time.sTime + time, rate = rate });
    }

    internal static void CancelInvokes(MonoBehaviour owner, string method)
    {
        sInvokes.RemoveAll(i => i.owner == owner && (method is null || i.method == method));
    }

    // ---- object registry ----

    internal static void Register(GameObject go) => sObjects.Add(go);

    internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
    {
        foreach (GameObject go in sObjects.ToArray())
        {
            if (go.IsLive && (includeInactive || go.activeInHierarchy))
            {
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.mComponents.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.mDestroyed)
                    {
                        yield return c;
                    }
                }
            }
        }
    }

    // Scene roots in creation order (with assets too when all is set).
    internal static List<GameObject> LiveRoots(bool all = false)
    {
        return sObjects.FindAll(go => go.transform.parent is null && !go.mDestroyed && (all || go.IsLive));
    }

    // The object and everything under it, depth first, self first.
    internal static List<GameObject> Tree(GameObject root)
    {
        var list = new List<GameObject> { root };
        for (int i = 0; i < list.Count; i++)
        {
            list.InsertRange(i + 1, list[i].transform.Children.ConvertAll(t => t.gameObject));
        }
        return list;
    }

    // ---- lifecycle ----

    // Runs build with Awake/OnEnable deferred until the outermost deferred build returns.
    internal static void Defer(Action build)
    {
        sDeferDepth++;
        try
        {
            build();
        }
        finally
        {
            sDeferDepth--;
        }
        while (sDeferDepth == 0 && sDeferred.Count > 0)
        {
            MonoBehaviour[] pending = sDeferred.ToArray();
            sDeferred.Clear();
            Array.ForEach(pending, Sync);
        }
    }

    internal static void SyncTree(GameObject root)
    {
        foreach (GameObject go in Tree(root))
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    Sync(b);
                }
            }
        }
    }

    // Brings a script's messages in line with its state: Awake once when first active, OnEnable/OnDisable on change.
    internal static void Sync(MonoBehaviour b)
    {
        GameObject go = b.gameObject;
        if (b.mDestroyed)
        {
            return;
        }
        if (!go.IsLive || !go.activeInHierarchy)
        {
            if (b.mEnabledCalled)
            {
                b.mEnabledCalled = false;
                Call(b, "OnDisable", null, false);
            }
            Coroutine.StopWhere(c => c.mOwner == b);
            return;
        }
        if (sDeferDepth > 0)
        {
            if (!sDeferred.Contains(b))
            {
                sDeferred.Add(b);
            }
            return;
        }
        if (!b.mAwoken)
        {
            b.mAwoken = true;
            Call(b, "Awake", null, false);
            if (b.mDestroyed || !go.IsLive || !go.activeInHierarchy)
            {
                return;
            }
        }
        if (b.enabled != b.mEnabledCalled)
        {
            b.mEnabledCalled = b.enabled;
            if (b.enabled && !b.mStarted && !sPendingStarts.Contains(b))
            {
                sPendingStarts.Add(b);
            }
            Call(b, b.enabled ? "OnEnable" : "OnDisable", null, false);
        }
    }

    internal static void Destroy(Object obj, float t, bool immediate)
    {
        if (obj is null || obj.mDestroyed || obj.mDestroying)
        {
            return;
        }
        // In this stub, a zero-delay Destroy called between frames acts at once, unlike Unity,
        // which always delays destruction until after the current Update loop.
        if (immediate || !sInFrame && t <= 0f)
        {
            DestroyNow(obj);
        }
        else
        {
            sDestroys.Add((obj, Time.sTime + t));
        }
    }

    // OnDisable then OnDestroy for the scripts going, then marks everything destroyed (Unity's null).
    static void DestroyNow(Object obj)
    {
        // This stub skips a Transform without a word, unlike Unity, which logs an error saying a
        // Transform component can't be destroyed.
        if (obj.mDestroyed || obj.mDestroying || obj is Transform)
        {
            return;
        }
        obj.mDestroying = true;
        List<GameObject> tree = obj is GameObject root ? Tree(root) : new List<GameObject>();
        var components = new List<Component>();
        if (obj is Component single)
        {
            components.Add(single);
        }
        foreach (GameObject go in tree)
        {
            go.mDestroying = true;
            components.AddRange(go.mComponents);
        }
        foreach (string message in new[] { "OnDisable", "OnDestroy" })
        {
            foreach (Component c in components)
            {
                if (c is MonoBehaviour b && !b.mDestroyed && (message == "OnDisable" ? b.mEnabledCalled : b.mAwoken))
                {
                    b.mEnabledCalled = false;
                    Call(b, message, null, false);
                }
            }
        }
        foreach (Component c in components)
        {
            c.mDestroyed = true;
            if (c is MonoBehaviour b)
            {
                Coroutine.StopWhere(r => r.mOwner == b);
                CancelInvokes(b, null);
            }
        }
        if (obj is Component comp)
        {
            comp.gameObject.mComponents.Remove(comp);
        }
        tree.ForEach(g => g.mDestroyed = true);
        (obj as GameObject)?.transform.parent?.Children.Remove(((GameObject)obj).transform);
        sObjects.RemoveAll(g => g.mDestroyed);
        obj.mDestroyed = true;
    }

    // Unloads the scene: destroys every live root not kept with DontDestroyOnLoad.
    internal static void DestroySceneObjects() => LiveRoots().FindAll(go => !go.mDontDestroyOnLoad).ForEach(DestroyNow);

    // ---- messages ----

    // A method of that name on the script's class or its bases (private too) taking no argument or one.
    internal static MethodInfo FindMethod(Type type, string name, bool withArgument)
    {
        if (sMethods.TryGetValue((type, name, withArgument), out MethodInfo found))
        {
            return found;
        }
        for (Type t = type; found is null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] ps = m.Name == name && !m.IsGenericMethodDefinition ? m.GetParameters() : null;
                if (ps is not null && (ps.Length == 0 || ps.Length == 1 && (withArgument || ps[0].IsOptional)))
                {
                    if (found is null || ps.Length == (withArgument ? 1 : 0))
                    {
                        found = m;
                    }
                }
            }
        }
        return sMethods[(type, name, withArgument)] = found;
    }

    // Calls a message on a script, logging (as Unity does) what it throws; returns the method's result.
    internal static object Call(MonoBehaviour b, string name, object arg, bool withArgument)
    {
        MethodInfo m = FindMethod(b.GetType(), name, withArgument);
        if (m is null && Array.IndexOf(new[] { "Awake", "OnEnable", "OnDisable", "OnDestroy", "Start" }, name) < 0)
        {
            Debug.LogError("Method " + name + " not found on " + b.GetType().Name);
        }
        return m is null ? null : Invoke(b, m, arg);
    }

    static object Invoke(MonoBehaviour b, MethodInfo m, object arg)
    {
        ParameterInfo[] ps = m.GetParameters();
        if (ps.Length == 1 && arg is null)
        {
            arg = ps[0].HasDefaultValue ? ps[0].DefaultValue : ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null;
        }
        try
        {
            return m.Invoke(b, ps.Length == 1 ? new[] { arg } : null);
        }
        catch (TargetInvocationException e)
        {
            LogException(e.InnerException ?? e);
        }
        catch (ArgumentException e)
        {
            LogException(e);
        }
        return null;
    }

    // Sends a message to every script (enabled or not) of an active, live GameObject; false when none has it.
    internal static bool Send(GameObject go, string name, object arg)
    {
        bool received = false;
        foreach (Component c in go.IsLive && go.activeInHierarchy ? go.mComponents.ToArray() : new Component[0])
        {
            if (c is MonoBehaviour b && !b.mDestroyed && FindMethod(b.GetType(), name, arg is not null) is MethodInfo m)
            {
                received = true;
                Invoke(b, m, arg);
            }
        }
        return received;
    }

    // Runs an action, logging (as Unity does) what it throws.
    internal static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            LogException(e);
        }
    }

    // ---- logs ----

    internal static void AddLog(string level, object message)
    {
        string text = message?.ToString() ?? "Null";
        Logs.Add(text);
        if (LogToConsole)
        {
            Console.WriteLine(level + text);
        }
    }

    internal static void LogException(Exception e)
    {
        Exceptions.Add(e);
        AddLog("", e.GetType().Name + ": " + e.Message);
        if (LogToConsole)
        {
            Console.WriteLine(e.StackTrace);
        }
    }
}
