// Stand-in for Unity's instantiation (UnityEngine): deep copy of a GameObject hierarchy and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

/// <summary>
/// Object.Instantiate's work: clones the hierarchy, then copies serialized fields (public or [SerializeField],
/// not [NonSerialized] or readonly), pointing references inside the copied hierarchy at the copies.
/// </summary>
internal static class ObjectCloner
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 position, Quaternion rotation)? pose)
    {
        if (!original)
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject source = original as GameObject ?? (original as Component)?.gameObject;
        if (source is null)
        {
            var copy = (Object)Create(original.GetType());
            CopyFields(original, copy, map, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }
        EngineHost.Defer(() =>
        {
            var pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map, 0);
            }
            if (parent is null || worldSpace)
            {
                clone.transform.localPosition = source.transform.position;
                clone.transform.localRotation = source.transform.rotation;
            }
            if (parent is not null)
            {
                clone.transform.SetParent(parent, worldSpace);
            }
            if (pose.HasValue)
            {
                clone.transform.position = pose.Value.position;
                clone.transform.rotation = pose.Value.rotation;
            }
            EngineHost.SyncTree(clone);
        });
        return (Object)map[original];
    }

    static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
    {
        var go = new GameObject(source.name);
        go.mActiveSelf = source.mActiveSelf;
        go.tag = source.tag;
        go.layer = source.layer;
        Transform from = source.transform, to = go.transform;
        to.localPosition = from.localPosition;
        to.localRotation = from.localRotation;
        to.localScale = from.localScale;
        parent?.AttachChild(to);
        map[source] = go;
        map[from] = to;
        foreach (Component c in source.mComponents)
        {
            if (c is not Transform && !c.mDestroyed)
            {
                var copy = (Component)Create(c.GetType());
                copy.Attach(go);
                go.mComponents.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
        }
        foreach (Transform child in from.Children)
        {
            CloneTree(child.gameObject, to, map, pairs);
        }
        return go;
    }

    static object Create(Type type)
    {
        return type.GetConstructor(Fields, Type.EmptyTypes) is not null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
    }

    static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
    {
        for (Type t = from.GetType(); t is not null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
                if (serialized && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CanSerialize(f.FieldType))
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
                }
            }
        }
    }

    // Unity serializes primitives, strings, enums, structs, Unity Objects, 1-D arrays and List<T> of those,
    // and [Serializable] classes of its own (not System collections, delegates or interfaces).
    static bool CanSerialize(Type t)
    {
        if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
        {
            return true;
        }
        // Nested containers pass this check, so an int[][] or List<List<int>> field is copied
        // here, though Unity does not serialize such fields.
        if (t.IsArray)
        {
            return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
        }
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            return CanSerialize(t.GetGenericArguments()[0]);
        }
        return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
    }

    static object CopyValue(object value, Dictionary<object, object> map, int depth)
    {
        // A null field of a [Serializable] class stays null in the copy; Unity, whose serializer
        // has no null for such classes, gives the clone a fresh default instance.
        if (value is null || value is string || value.GetType().IsValueType)
        {
            return value;
        }
        if (value is Object o)
        {
            return map.TryGetValue(o, out object mapped) ? mapped : o;
        }
        Type t = value.GetType();
        if (value is Array array)
        {
            Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
            }
            return copy;
        }
        if (value is IList list)
        {
            var copy = (IList)Activator.CreateInstance(t);
            foreach (object item in list)
            {
                copy.Add(CopyValue(item, map, depth));
            }
            return copy;
        }
        if (depth >= 10)
        {
            return null;
        }
        object instance = Create(t);
        CopyFields(value, instance, map, depth + 1);
        return instance;
    }
}
