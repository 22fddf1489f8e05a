// Stand-in for Unity's WaitWhile (UnityEngine): a coroutine waits while the predicate is true.
using System;

namespace UnityEngine;

/// <summary>Waits while a condition holds, checked once a frame.</summary>
public sealed class WaitWhile : CustomYieldInstruction
{
    readonly Func<bool> mPredicate;

    public WaitWhile(Func<bool> predicate)
    {
        mPredicate = predicate;
    }

    public override bool keepWaiting => mPredicate();
}
