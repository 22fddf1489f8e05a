// Stand-in for NGUI's EventDelegate: a serializable callback (a code delegate, or a target and a method name) with parameters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A callback kept in lists such as UIButton.onClick. Either a code delegate, or a MonoBehaviour target and a
/// method name; the method (private ones too) is found by reflection when it runs and gets the values of
/// <see cref="parameters"/> as its arguments. The target and method name are serialized fields, so Instantiate
/// copies them and points the target at the copy; a code delegate is not serialized (a lambda whose target is
/// a MonoBehaviour is also kept as that target and its method name, so a copy still calls it).
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    /// <summary>One argument of the method: a value set in code, or an object (and optionally a field of it).</summary>
    [Serializable]
    public class Parameter
    {
        public Object obj;
        public string field;
        [NonSerialized] object mValue;
        [NonSerialized] bool mHasValue;

        public Parameter()
        {
        }

        public Parameter(object val)
        {
            value = val;
        }

        public object value
        {
            get
            {
                if (mHasValue)
                {
                    return mValue;
                }
                if (obj == null)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(this.field))
                {
                    return obj;
                }
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                FieldInfo fi = obj.GetType().GetField(this.field, flags);
                return fi != null ? fi.GetValue(obj) : obj.GetType().GetProperty(this.field, flags)?.GetValue(obj);
            }
            set
            {
                Object o = value as Object;
                if (o is not null)
                {
                    obj = o;
                    this.field = null;
                    mValue = null;
                    mHasValue = false;
                }
                else
                {
                    mValue = value;
                    mHasValue = true;
                }
            }
        }
    }

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [SerializeField] Parameter[] mParameters;
    public bool oneShot = false;
    [NonSerialized] Callback mCallback;
    [NonSerialized] bool mRawDelegate;

    public EventDelegate()
    {
    }

    public EventDelegate(Callback call)
    {
        mCallback = call;
        MonoBehaviour mb = call != null ? call.Target as MonoBehaviour : null;
        mRawDelegate = call != null && mb is null;
        if (mb is not null)
        {
            mTarget = mb;
            mMethodName = call.Method.Name;
        }
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    public Parameter[] parameters
    {
        get
        {
            if (mParameters == null)
            {
                MethodInfo m = FindMethod();
                int count = m != null ? m.GetParameters().Length : 0;
                mParameters = new Parameter[count];
                for (int i = 0; i < count; i++)
                {
                    mParameters[i] = new Parameter();
                }
            }
            return mParameters;
        }
    }

    public bool isValid
    {
        get
        {
            return (mCallback != null && mRawDelegate) || (mTarget != null && !string.IsNullOrEmpty(mMethodName));
        }
    }

    public bool Execute()
    {
        if (mCallback != null)
        {
            if (!mRawDelegate && mTarget == null)
            {
                return false;
            }
            mCallback();
            return true;
        }
        MethodInfo method = mTarget != null ? FindMethod() : null;
        if (method == null)
        {
            return false;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        Parameter[] ps = parameters;
        for (int i = 0; i < infos.Length; i++)
        {
            object v = i < ps.Length && ps[i] != null ? ps[i].value : null;
            args[i] = ConvertArg(v, infos[i].ParameterType);
        }
        try
        {
            method.Invoke(mTarget, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
        }
        return true;
    }

    MethodInfo FindMethod()
    {
        if (mTarget is null || string.IsNullOrEmpty(mMethodName))
        {
            return null;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name == mMethodName)
                {
                    return m;
                }
            }
        }
        return null;
    }

    static object ConvertArg(object v, Type type)
    {
        if (v == null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        if (type.IsInstanceOfType(v))
        {
            return v;
        }
        if (type.IsEnum)
        {
            return Enum.ToObject(type, v);
        }
        if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
        {
            return Convert.ChangeType(v, type);
        }
        return v;
    }

    bool Matches(Callback call)
    {
        if (call == null)
        {
            return false;
        }
        if (mCallback != null)
        {
            return mCallback.Equals(call);
        }
        return mTarget is not null && ReferenceEquals(mTarget, call.Target) && mMethodName == call.Method.Name;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                del.Execute();
                // The callback may have changed the list (EventDelegate.Set clears it).
                if (i >= list.Count)
                {
                    break;
                }
                if (list[i] != del)
                {
                    continue;
                }
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        EventDelegate del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static void Set(List<EventDelegate> list, EventDelegate del)
    {
        if (list == null)
        {
            return;
        }
        list.Clear();
        list.Add(del);
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null)
        {
            return null;
        }
        foreach (EventDelegate existing in list)
        {
            if (existing != null && existing.Matches(callback))
            {
                return existing;
            }
        }
        EventDelegate del = new EventDelegate(callback);
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate del)
    {
        if (list != null && del != null && !list.Contains(del))
        {
            list.Add(del);
        }
    }
}
