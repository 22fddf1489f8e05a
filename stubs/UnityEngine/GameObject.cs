// Stand-in for Unity's GameObject (UnityEngine): a scene or prefab object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>An object in the scene (or in a prefab asset): active state, tag, layer and its components.</summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> mComponents = new List<Component>();
    internal bool mActiveSelf = true;
    internal bool mAssetRoot;
    internal bool mDontDestroyOnLoad;
    readonly Transform mTransform = new Transform();

    public GameObject()
        : this("New Game Object")
    {
    }

    public GameObject(string name)
    {
        this.name = name;
        mTransform.Attach(this);
        mComponents.Add(mTransform);
        EngineHost.Register(this);
    }

    public Transform transform => mTransform;
    public GameObject gameObject => this;
    /// <summary>
    /// Any string is kept as the tag in this stub, unlike Unity, which throws an exception when the
    /// tag is not defined in the project's tags.
    /// </summary>
    public string tag { get; set; } = "Untagged";
    /// <summary>
    /// Any int is stored as the layer in this stub, unlike Unity, which accepts only layers 0 to 31
    /// and logs an error for others.
    /// </summary>
    public int layer { get; set; }
    public bool activeSelf => mActiveSelf;
    public bool activeInHierarchy => mActiveSelf && (mTransform.parent is null || mTransform.parent.gameObject.activeInHierarchy);

    // A live object is in the scene: neither destroyed nor under a prefab asset root.
    internal bool IsLive => !mDestroyed && !mTransform.root.gameObject.mAssetRoot;

    public void SetActive(bool value)
    {
        if (mActiveSelf != value && !mDestroyed)
        {
            mActiveSelf = value;
            EngineHost.SyncTree(this);
        }
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    public Component AddComponent(Type componentType)
    {
        var c = (Component)Activator.CreateInstance(componentType, true);
        c.Attach(this);
        mComponents.Add(c);
        if (c is MonoBehaviour mb)
        {
            EngineHost.Sync(mb);
        }
        return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(Type type) => mComponents.Find(c => type.IsInstanceOfType(c) && !c.mDestroyed);

    public T[] GetComponents<T>() => Collect<T>(false, false, false);

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        T[] found = Collect<T>(true, includeInactive, true);
        return found.Length > 0 ? found[0] : default;
    }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(true, includeInactive, false);

    public T GetComponentInParent<T>()
    {
        for (Transform t = mTransform; t is not null; t = t.parent)
        {
            if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is Component c)
            {
                return (T)(object)c;
            }
        }
        return default;
    }

    // Depth first, self first; skips inactive objects unless includeInactive.
    T[] Collect<T>(bool children, bool includeInactive, bool firstOnly)
    {
        var list = new List<T>();
        foreach (GameObject go in children ? EngineHost.Tree(this) : new List<GameObject> { this })
        {
            if (children && !includeInactive && !go.activeInHierarchy)
            {
                continue;
            }
            foreach (Component c in go.mComponents)
            {
                if (c is T t && !c.mDestroyed)
                {
                    list.Add(t);
                    if (firstOnly)
                    {
                        return list.ToArray();
                    }
                }
            }
        }
        return list.ToArray();
    }

    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

    // An inactive object gets no message; a message nobody receives is logged as an error when required.
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        if (!EngineHost.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver && IsLive && activeInHierarchy)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    // Finds an active scene object by name, or by a path from a root ("Root/Child").
    public static GameObject Find(string name)
    {
        string[] parts = name.TrimStart('/').Split('/', 2);
        foreach (GameObject go in FindObjectsOfType<GameObject>())
        {
            if (go.name == parts[0] && (parts.Length == 1 || go.transform.parent is null))
            {
                GameObject found = parts.Length == 1 ? go : go.transform.Find(parts[1])?.gameObject;
                if (found is not null && found.activeInHierarchy)
                {
                    return found;
                }
            }
        }
        return null;
    }
}
