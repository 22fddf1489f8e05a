// Stand-in for NGUI's UIScrollView: scrolls the content of the UIPanel on its object.
using UnityEngine;

/// <summary>
/// A scroll view over the <see cref="UIPanel"/> on the same object. Scrolling moves the panel's transform and
/// shifts its clip offset the opposite way; <see cref="ResetPosition"/> returns to the local position and clip
/// offset the view had when it woke (or when first reset).
/// </summary>
public class UIScrollView : MonoBehaviour
{
    UIPanel mPanel;
    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartOffset;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = GetComponent<UIPanel>();
            }
            return mPanel;
        }
    }

    void Awake()
    {
        RememberStart();
    }

    void RememberStart()
    {
        if (!mHasStart && panel != null)
        {
            mHasStart = true;
            mStartPosition = transform.localPosition;
            mStartOffset = panel.clipOffset;
        }
    }

    public void ResetPosition()
    {
        RememberStart();
        if (panel != null)
        {
            transform.localPosition = mStartPosition;
            panel.clipOffset = mStartOffset;
        }
    }
}
