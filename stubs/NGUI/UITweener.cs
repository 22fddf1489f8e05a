// Stand-in for NGUI's UITweener: the base of the tweens, moving a value from 'from' to 'to' over a duration.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A tween. Each Update (after <see cref="delay"/>) advances the factor by the frame time over
/// <see cref="duration"/>, eases it by <see cref="method"/> and applies it. Style Once ends at the final value,
/// disables itself and runs <see cref="onFinished"/> (with <see cref="current"/> set); Loop starts over and
/// PingPong goes back and forth, both until disabled. Frame time is unscaled when <see cref="ignoreTimeScale"/>.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public static UITweener current;

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [NonSerialized] float mFactor;
    [NonSerialized] float mDirection = 1f;
    [NonSerialized] float mDelayLeft;
    [NonSerialized] bool mRunning;

    static UITweener()
    {
        EngineHost.Resetting += () => current = null;
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mRunning)
        {
            mRunning = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = Mathf.Clamp01(2f - mFactor);
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = Mathf.Clamp01(-mFactor);
                mDirection = -mDirection;
            }
        }
        if (style == Style.Once && mFactor >= 1f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            Finish();
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    void Finish()
    {
        UITweener previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = previous;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Ease(Mathf.Clamp01(factor)), isFinished);
    }

    float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - MathF.Sin(0.5f * MathF.PI * (1f - f));
            case Method.EaseOut:
                return MathF.Sin(0.5f * MathF.PI * f);
            case Method.EaseInOut:
                return f - MathF.Sin(2f * MathF.PI * f) / (2f * MathF.PI);
            case Method.BounceIn:
                return 1f - BounceOut(1f - f);
            case Method.BounceOut:
                return BounceOut(f);
            default:
                return f;
        }
    }

    static float BounceOut(float f)
    {
        const float k = 7.5625f;
        if (f < 1f / 2.75f)
        {
            return k * f * f;
        }
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return k * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return k * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return k * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>
    /// Gets or adds the tween on the object and starts it afresh: factor 0, style Once, no finish callbacks,
    /// enabled. A duration of 0 or less applies the end value now (the subclass does) and finishes on the next Update.
    /// </summary>
    protected static T Begin<T>(GameObject go, float duration, float delay = 0f) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mRunning = false;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.duration = duration;
        comp.delay = delay;
        comp.style = Style.Once;
        comp.onFinished.Clear();
        comp.enabled = true;
        return comp;
    }
}
