// Stand-in for NGUI's UIPanel: a rectangle that clips its widgets, with alpha and sorting.
using UnityEngine;

/// <summary>
/// A panel. Its clip region (x, y = centre relative to the panel's position, z, w = width and height) shifted
/// by <see cref="clipOffset"/> is what the panel shows; width, height and GetViewSize are the clip size. A scroll
/// view scrolls by moving the panel one way and the offset the other.
/// </summary>
public class UIPanel : UIRect
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] int mSortingOrder = 0;
    [SerializeField] string mSortingLayerName;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    public bool useSortingOrder = false;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    public string sortingLayerName
    {
        get { return mSortingLayerName; }
        set { mSortingLayerName = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public float width
    {
        get { return mClipRange.z; }
    }

    public float height
    {
        get { return mClipRange.w; }
    }

    public Vector2 GetViewSize()
    {
        return new Vector2(mClipRange.z, mClipRange.w);
    }

    public void SetRect(float x, float y, float width, float height)
    {
        mClipRange = new Vector4(x + width * 0.5f, y + height * 0.5f, width, height);
    }

    public override Rect worldRect
    {
        get
        {
            Vector3 p = transform.position;
            float cx = p.x + mClipRange.x + mClipOffset.x;
            float cy = p.y + mClipRange.y + mClipOffset.y;
            return new Rect(cx - mClipRange.z * 0.5f, cy - mClipRange.w * 0.5f, mClipRange.z, mClipRange.w);
        }
    }

    protected override void ApplyWorldRect(float left, float bottom, float right, float top)
    {
        Vector3 p = transform.position;
        mClipRange = new Vector4((left + right) * 0.5f - p.x - mClipOffset.x, (bottom + top) * 0.5f - p.y - mClipOffset.y,
            Mathf.Max(0f, right - left), Mathf.Max(0f, top - bottom));
    }
}
