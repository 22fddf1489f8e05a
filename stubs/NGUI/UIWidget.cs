// Stand-in for NGUI's UIWidget: a sized, coloured rectangle with a depth.
using UnityEngine;

/// <summary>
/// A widget: width and height in pixels, a depth and a colour (its alpha is the widget's alpha); the centre of the
/// rectangle sits at the transform's position (NGUI's default pivot). State lives in serialized fields so
/// Instantiate copies it.
/// </summary>
public class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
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

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public override Rect worldRect
    {
        get
        {
            Vector3 p = transform.position;
            return new Rect(p.x - 0.5f * mWidth, p.y - 0.5f * mHeight, mWidth, mHeight);
        }
    }

    protected override void ApplyWorldRect(float left, float bottom, float right, float top)
    {
        mWidth = Mathf.Max(0, Mathf.RoundToInt(right - left));
        mHeight = Mathf.Max(0, Mathf.RoundToInt(top - bottom));
        Vector3 p = transform.position;
        transform.position = new Vector3(left + 0.5f * (right - left), bottom + 0.5f * (top - bottom), p.z);
    }
}
