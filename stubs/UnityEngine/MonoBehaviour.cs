// Stand-in for Unity's MonoBehaviour (UnityEngine): base of game scripts; coroutines and Invoke timers.
using System;
using System.Collections;

namespace UnityEngine;

/// <summary>Base of game scripts. Messages (Awake, OnEnable, Start, Update, ...) are found by name and sent by EngineHost.</summary>
public class MonoBehaviour : Behaviour
{
    internal bool mAwoken;
    internal bool mStarted;
    internal bool mEnabledCalled;

    public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);

    public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

    public Coroutine StartCoroutine(string methodName, object value)
    {
        var routine = EngineHost.Call(this, methodName, value, value != null) as IEnumerator;
        if (routine is null)
        {
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
            return null;
        }
        return Coroutine.Start(this, routine, methodName);
    }

    public void StopCoroutine(string methodName) => Coroutine.StopWhere(c => c.mOwner == this && c.mMethodName == methodName);

    public void StopAllCoroutines() => Coroutine.StopWhere(c => c.mOwner == this);

    public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time, 0f);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.AddInvoke(this, methodName, time, repeatRate);
}
