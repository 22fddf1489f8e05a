// Stand-in for Unity's Vector4 (UnityEngine): four floats (NGUI uses it for rectangles and clip regions).
using System;

namespace UnityEngine;

/// <summary>A 4-D vector of floats.</summary>
[Serializable]
public struct Vector4
{
    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4(float x, float y, float z, float w)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.w = w;
    }

    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1}, {w:F1})";
}
