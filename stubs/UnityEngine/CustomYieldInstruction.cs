// Stand-in for Unity's CustomYieldInstruction (UnityEngine): a coroutine waits a frame at a time while keepWaiting.
using System.Collections;

namespace UnityEngine;

/// <summary>A wait that lasts while keepWaiting is true; yielded as a nested enumerator.</summary>
public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }

    public object Current => null;

    public bool MoveNext() => keepWaiting;

    public virtual void Reset()
    {
    }
}
