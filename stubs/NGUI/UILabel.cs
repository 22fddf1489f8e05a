// Stand-in for NGUI's UILabel: a widget showing text.
using UnityEngine;

/// <summary>A text widget; here it only remembers its text (never null).</summary>
public class UILabel : UIWidget
{
    [SerializeField] string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
