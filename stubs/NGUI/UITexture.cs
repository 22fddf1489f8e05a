// Stand-in for NGUI's UITexture: a widget showing a texture through a UV rectangle.
using UnityEngine;

/// <summary>A texture widget; it remembers its UV rectangle (the whole texture by default).</summary>
public class UITexture : UIBasicSprite
{
    [SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }
}
