// Stand-in for NGUI's TweenWidth: tweens a widget's width.
using UnityEngine;

/// <summary>Tweens the width of the UIWidget on its object (rounded to whole pixels).</summary>
public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;
    UIWidget mWidget;

    UIWidget widget
    {
        get
        {
            if (mWidget == null)
            {
                mWidget = GetComponent<UIWidget>();
            }
            return mWidget;
        }
    }

    public int value
    {
        get { return widget != null ? widget.width : 0; }
        set
        {
            if (widget != null)
            {
                widget.width = value;
            }
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Mathf.RoundToInt(from + (to - from) * factor);
    }

    public static TweenWidth Begin(UIWidget widget, float duration, int width)
    {
        TweenWidth comp = Begin<TweenWidth>(widget.gameObject, duration);
        comp.from = widget.width;
        comp.to = width;
        // Unlike NGUI, which disables the tween here, this applies the end width and lets it
        // finish next Update.
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
        }
        return comp;
    }
}
