// Stand-in for Unity's RangeAttribute (UnityEngine): inspector slider range; no effect here.
using System;

namespace UnityEngine;

/// <summary>Inspector slider range; no effect here.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class RangeAttribute : Attribute
{
    public readonly float min;
    public readonly float max;

    public RangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
