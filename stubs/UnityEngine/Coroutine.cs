// Stand-in for Unity's Coroutine (UnityEngine): a running routine of a MonoBehaviour, stepped by the player loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A routine started by StartCoroutine; other routines can yield it to wait for its end.</summary>
public sealed class Coroutine : YieldInstruction
{
    /// <summary>What a suspended routine waits for.</summary>
    enum Wait
    {
        Frame,
        Seconds,
        Realtime,
        EndOfFrame,
        Routine
    }

    internal static readonly List<Coroutine> sRunning = new List<Coroutine>();

    internal readonly MonoBehaviour mOwner;
    internal readonly string mMethodName;
    readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
    readonly List<Coroutine> mWaiters = new List<Coroutine>();
    bool mDone;
    Wait mWait;
    int mFrame;
    double mUntil;

    Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        mOwner = owner;
        mMethodName = methodName;
        mStack.Push(routine);
    }

    internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
    {
        // In this stub, a null routine logs an error and gives null, unlike Unity, whose
        // StartCoroutine throws a NullReferenceException.
        if (routine is null)
        {
            Debug.LogError("StartCoroutine was given no routine");
            return null;
        }
        if (!owner || !owner.gameObject.IsLive || !owner.gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + (owner ? owner.name : "null") + "' is inactive!");
            return null;
        }
        var c = new Coroutine(owner, routine, methodName);
        sRunning.Add(c);
        c.Step();
        return c;
    }

    internal static void StopWhere(Predicate<Coroutine> match)
    {
        foreach (Coroutine c in sRunning.ToArray())
        {
            if (match(c))
            {
                c.Finish(false);
            }
        }
    }

    // Resumes the routines whose wait is over; endOfFrame selects the WaitForEndOfFrame ones.
    internal static void ResumeDue(bool endOfFrame)
    {
        foreach (Coroutine c in sRunning.ToArray())
        {
            if (!c.mDone && c.IsDue(endOfFrame))
            {
                c.Step();
            }
        }
    }

    bool IsDue(bool endOfFrame)
    {
        if (Time.sFrame < mFrame || endOfFrame != (mWait == Wait.EndOfFrame))
        {
            return false;
        }
        switch (mWait)
        {
            case Wait.Seconds:
                return Time.sTime + 1e-4 >= mUntil;
            case Wait.Realtime:
                return Time.sUnscaledTime + 1e-4 >= mUntil;
            case Wait.Routine:
                return false;
            default:
                return true;
        }
    }

    void Step()
    {
        while (!mDone)
        {
            if (mStack.Count == 0)
            {
                Finish(true);
                return;
            }
            IEnumerator top = mStack.Peek();
            bool moved;
            try
            {
                moved = top.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.LogException(e);
                Finish(false);
                return;
            }
            if (mDone)
            {
                return;
            }
            if (!moved)
            {
                mStack.Pop();
                continue;
            }
            object current = top.Current;
            if (current is IEnumerator nested)
            {
                mStack.Push(nested);
                continue;
            }
            mWait = Wait.Frame;
            mFrame = Time.sFrame + 1;
            switch (current)
            {
                case Coroutine other when !other.mDone:
                    mWait = Wait.Routine;
                    other.mWaiters.Add(this);
                    break;
                case WaitForSeconds w:
                    mWait = Wait.Seconds;
                    mUntil = Time.sTime + w.m_Seconds;
                    break;
                case WaitForSecondsRealtime w:
                    mWait = Wait.Realtime;
                    mUntil = Time.sUnscaledTime + w.waitTime;
                    break;
                case WaitForEndOfFrame:
                    mWait = Wait.EndOfFrame;
                    mFrame = EngineHost.BeforeEndOfFrame ? Time.sFrame : Time.sFrame + 1;
                    break;
            }
            return;
        }
    }

    // Ends the routine; a routine that ran to its end resumes the routines waiting on it.
    void Finish(bool resumeWaiters)
    {
        if (mDone)
        {
            return;
        }
        mDone = true;
        sRunning.Remove(this);
        if (resumeWaiters)
        {
            foreach (Coroutine waiter in mWaiters)
            {
                if (!waiter.mDone && waiter.mWait == Wait.Routine)
                {
                    waiter.Step();
                }
            }
        }
    }
}
