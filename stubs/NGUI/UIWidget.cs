// Stand-in for NGUI's UIWidget: a sized, coloured rectangle with a depth and a pivot.
using UnityEngine;

/// <summary>
/// A widget: width and height in pixels, a depth, a colour (its alpha is the widget's alpha) and a pivot, the
/// point of the rectangle that sits at the transform's position (the centre by default). State lives in
/// serialized fields so Instantiate copies it.
/// </summary>
public class UIWidget : UIRect
{
    /// <summary>The point of the rectangle placed at the transform's position.</summary>
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set
        {
            Color c = mColor;
            c.a = value;
            mColor = c;
        }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Mathf.Max(0, value); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Mathf.Max(0, value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public Vector2 pivotOffset
    {
        get
        {
            int i = (int)mPivot;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public override Rect worldRect
    {
        get
        {
            Vector2 po = pivotOffset;
            Vector3 p = transform.position;
            return new Rect(p.x - po.x * mWidth, p.y - po.y * mHeight, mWidth, mHeight);
        }
    }

    protected override void ApplyWorldRect(float left, float bottom, float right, float top)
    {
        mWidth = Mathf.Max(0, Mathf.RoundToInt(right - left));
        mHeight = Mathf.Max(0, Mathf.RoundToInt(top - bottom));
        Vector2 po = pivotOffset;
        Vector3 p = transform.position;
        transform.position = new Vector3(left + po.x * (right - left), bottom + po.y * (top - bottom), p.z);
    }
}
