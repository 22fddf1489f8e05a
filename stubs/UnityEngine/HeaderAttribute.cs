// Stand-in for Unity's HeaderAttribute (UnityEngine): inspector heading; no effect here.
using System;

namespace UnityEngine;

/// <summary>Inspector heading; no effect here.</summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public readonly string header;

    public HeaderAttribute(string header)
    {
        this.header = header;
    }
}
