// Stand-in for Unity's Vector2 (UnityEngine): a 2-D point or size.
using System;

namespace UnityEngine;

/// <summary>A 2-D vector of floats.</summary>
[Serializable]
public struct Vector2 : IEquatable<Vector2>
{
    public float x;
    public float y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static Vector2 zero => new Vector2(0f, 0f);

    public bool Equals(Vector2 o) => x == o.x && y == o.y;
    public override bool Equals(object other) => other is Vector2 v && Equals(v);
    public override int GetHashCode() => HashCode.Combine(x, y);
    public override string ToString() => $"({x:F1}, {y:F1})";
}
