// Stand-in for Unity's UnityEvent (UnityEngine.Events): a list of callbacks run by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

/// <summary>Callbacks added in code, run in order by Invoke.</summary>
[Serializable]
public class UnityEvent
{
    [NonSerialized] List<UnityAction> mCalls = new List<UnityAction>();

    public void AddListener(UnityAction call) => (mCalls ??= new List<UnityAction>()).Add(call);

    public void RemoveListener(UnityAction call) => mCalls?.Remove(call);

    public void RemoveAllListeners() => mCalls?.Clear();

    public void Invoke()
    {
        foreach (UnityAction call in (mCalls ?? new List<UnityAction>()).ToArray())
        {
            call();
        }
    }
}
