// Stand-in for NGUI's UIDragScrollView: marks an object whose drags scroll a scroll view.
using UnityEngine;

/// <summary>Lets drags on this object scroll <see cref="scrollView"/> (found in the parents when not set); no drags happen here.</summary>
public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;

    void Start()
    {
        if (scrollView == null)
        {
            scrollView = GetComponentInParent<UIScrollView>();
        }
    }
}
