// Stand-in for Unity's Object (UnityEngine): base of every engine object, with Unity's null for destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>Base of every engine object: name, Unity's null, Destroy, Instantiate and FindObject(s)OfType.</summary>
public class Object
{
    static int sNextId;

    string mName = "";
    readonly int mInstanceId = ++sNextId;
    internal bool mDestroyed;
    internal bool mDestroying;

    // A component's name is its GameObject's.
    public string name
    {
        get { return this is Component c && c.gameObject is not null ? c.gameObject.name : mName; }
        set
        {
            if (this is Component c && c.gameObject is not null)
            {
                c.gameObject.name = value;
            }
            else
            {
                mName = value ?? "";
            }
        }
    }

    public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";

    public override bool Equals(object other) => other is Object o ? this == o : other is null && !this;

    public override int GetHashCode() => mInstanceId;

    public static bool operator ==(Object x, Object y)
    {
        bool xNull = x is null || x.mDestroyed, yNull = y is null || y.mDestroyed;
        return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) => !(x == y);

    public static implicit operator bool(Object exists) => exists is not null && !exists.mDestroyed;

    public static void Destroy(Object obj) => EngineHost.Destroy(obj, 0f, false);

    public static void Destroy(Object obj, float t) => EngineHost.Destroy(obj, t, false);

    public static void DestroyImmediate(Object obj) => EngineHost.Destroy(obj, 0f, true);

    // Keeps the object's root across scene loads.
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.gameObject;
        if (go is not null)
        {
            go.transform.root.gameObject.mDontDestroyOnLoad = true;
        }
    }

    public static Object Instantiate(Object original) => ObjectCloner.Clone(original, null, false, null);

    public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
    {
        return ObjectCloner.Clone(original, parent, instantiateInWorldSpace, null);
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        return ObjectCloner.Clone(original, null, false, (position, rotation));
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
        return (T)Instantiate((Object)original, parent, worldPositionStays);
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
        return (T)Instantiate((Object)original, position, rotation);
    }

    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

    public static Object FindObjectOfType(Type type) => EngineHost.FindAll(type, false).FirstOrDefault();

    public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindAll(typeof(T), false).Cast<T>().ToArray();
}
