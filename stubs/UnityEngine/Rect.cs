// Stand-in for Unity's Rect (UnityEngine): an axis-aligned rectangle (x, y, width, height).
using System;

namespace UnityEngine;

/// <summary>A rectangle from its corner and size.</summary>
[Serializable]
public struct Rect
{
    public Rect(float x, float y, float width, float height)
    {
        this.x = x;
        this.y = y;
        this.width = width;
        this.height = height;
    }

    public float x { get; set; }
    public float y { get; set; }
    public float width { get; set; }
    public float height { get; set; }
    public float xMin => x;
    public float yMin => y;
    public float xMax => x + width;
    public float yMax => y + height;

    public override string ToString() => $"(x:{x:F2}, y:{y:F2}, width:{width:F2}, height:{height:F2})";
}
