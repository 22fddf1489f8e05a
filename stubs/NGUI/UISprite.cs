// Stand-in for NGUI's UISprite: a widget showing a named sprite of an atlas.
using UnityEngine;

/// <summary>A sprite widget; here it only remembers which sprite it shows.</summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
