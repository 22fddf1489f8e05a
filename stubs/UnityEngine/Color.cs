// Stand-in for Unity's Color (UnityEngine): an RGBA colour of floats with the named colours.
using System;

namespace UnityEngine;

/// <summary>An RGBA colour, each channel 0..1.</summary>
[Serializable]
public struct Color
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float r, float g, float b, float a = 1f)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1f, 1f, 1f);
    public static Color red => new Color(1f, 0f, 0f);
    public static Color green => new Color(0f, 1f, 0f);
    public static Color blue => new Color(0f, 0f, 1f);
    public static Color gray => new Color(0.5f, 0.5f, 0.5f);
    public static Color grey => gray;

    /// <summary>
    /// This stub compares the channels exactly, unlike Unity, whose == treats colours that differ
    /// by a tiny amount as equal.
    /// </summary>
    public static bool operator ==(Color x, Color y) => x.Equals(y);
    public static bool operator !=(Color x, Color y) => !x.Equals(y);

    public override bool Equals(object other) => other is Color c && r == c.r && g == c.g && b == c.b && a == c.a;
    public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
}
