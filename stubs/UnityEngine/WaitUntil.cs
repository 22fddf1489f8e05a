// Stand-in for Unity's WaitUntil (UnityEngine): a coroutine waits until the predicate is true.
using System;

namespace UnityEngine;

/// <summary>Waits until a condition holds, checked once a frame.</summary>
public sealed class WaitUntil : CustomYieldInstruction
{
    readonly Func<bool> mPredicate;

    public WaitUntil(Func<bool> predicate)
    {
        mPredicate = predicate;
    }

    public override bool keepWaiting => !mPredicate();
}
