// Stand-in for iTween: moves, scales and punches objects over time; each running tween is an iTween component.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The static calls add an iTween component to the object; it waits "delay", runs for "time" with "easetype"
/// (the enum or its name; easeOutExpo when missing) and removes itself. MoveTo ends at the world "position",
/// ScaleTo at the local scale; a punch ("amount") shakes the local scale or position and leaves it where it was.
/// A new tween of the same kind on an object replaces the running one (a punch cut short is put back first).
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutQuad,
        easeOutExpo,
        easeOutCirc,
        easeInBack,
    }

    enum Kind
    {
        Move,
        Scale,
        PunchPosition,
        PunchScale,
    }

    Kind mKind;
    Vector3 mTarget;
    Vector3 mStart;
    float mTime;
    float mDelay;
    float mElapsed;
    EaseType mEase;
    bool mLaunched;
    bool mRunning;
    bool mDone;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Kind.Move, position, Hash("time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args["position"], args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, scale, Hash("time", time));
    }

    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.PunchPosition, amount, Hash("time", time));
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Launch(target, Kind.PunchScale, amount, Hash("time", time));
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, Kind.PunchScale, args["amount"], args);
    }

    static void Launch(GameObject go, Kind kind, object value, Hashtable args)
    {
        foreach (iTween running in go.GetComponents<iTween>())
        {
            if (running.mKind == kind)
            {
                running.Cancel();
            }
        }
        iTween tween = go.AddComponent<iTween>();
        tween.mLaunched = true;
        tween.mKind = kind;
        tween.mTarget = value is Vector3 v ? v : Vector3.zero;
        tween.mTime = args["time"] is IConvertible t ? Convert.ToSingle(t) : 1f;
        tween.mDelay = args["delay"] is IConvertible d ? Convert.ToSingle(d) : 0f;
        object ease = args["easetype"];
        EaseType parsed;
        tween.mEase = ease is EaseType e ? e
            : ease is string s && Enum.TryParse(s, true, out parsed) ? parsed : EaseType.easeOutExpo;
    }

    bool isScale
    {
        get { return mKind == Kind.Scale || mKind == Kind.PunchScale; }
    }

    Vector3 Current
    {
        get { return isScale ? transform.localScale : mKind == Kind.Move ? transform.position : transform.localPosition; }
        set
        {
            if (isScale)
            {
                transform.localScale = value;
            }
            else if (mKind == Kind.Move)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    void Update()
    {
        if (!mLaunched)
        {
            // A copy made by Instantiate carries none of the running tween's state.
            Cancel();
            return;
        }
        float dt = Time.deltaTime;
        if (mDelay > 0f)
        {
            mDelay -= dt;
            if (mDelay > 0f)
            {
                return;
            }
            dt = -mDelay;
        }
        if (!mRunning)
        {
            mRunning = true;
            mStart = Current;
        }
        mElapsed += dt;
        float f = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
        bool punch = mKind == Kind.PunchPosition || mKind == Kind.PunchScale;
        if (f >= 1f)
        {
            Current = punch ? mStart : mTarget;
            Cancel();
        }
        else
        {
            // A punch swings three times around the start, dying away.
            Current = punch ? mStart + mTarget * (MathF.Sin(f * MathF.PI * 6f) * (1f - f))
                : mStart + (mTarget - mStart) * Ease(mEase, f);
        }
    }

    void Cancel()
    {
        if (mDone)
        {
            return;
        }
        mDone = true;
        if (mRunning && (mKind == Kind.PunchPosition || mKind == Kind.PunchScale))
        {
            Current = mStart;
        }
        enabled = false;
        Destroy(this);
    }

    static float Ease(EaseType type, float t)
    {
        string name = type.ToString();
        if (name.StartsWith("easeOut", StringComparison.Ordinal))
        {
            return 1f - EaseIn(name.Substring(7), 1f - t);
        }
        return EaseIn(name.Substring(6), t);
    }

    static float EaseIn(string family, float t)
    {
        switch (family)
        {
            case "Quad":
                return t * t;
            case "Expo":
                return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
            case "Circ":
                return 1f - MathF.Sqrt(MathF.Max(0f, 1f - t * t));
            case "Back":
                return t * t * (2.70158f * t - 1.70158f);
            default:
                return t;
        }
    }
}
