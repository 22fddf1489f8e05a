// Stand-in for NGUI's UIBasicSprite: the base of sprites and textures, holding the fill amount.
using UnityEngine;

/// <summary>A widget drawn from an image; <see cref="fillAmount"/> (0..1) is how much of it a filled sprite shows.</summary>
public abstract class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
