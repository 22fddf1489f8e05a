// Stand-in for Unity's TooltipAttribute (UnityEngine): inspector tooltip; no effect here.
using System;

namespace UnityEngine;

/// <summary>Inspector tooltip; no effect here.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}
