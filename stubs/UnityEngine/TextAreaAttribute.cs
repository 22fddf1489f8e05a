// Stand-in for Unity's TextAreaAttribute (UnityEngine): inspector text box; no effect here.
using System;

namespace UnityEngine;

/// <summary>Inspector text box; no effect here.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class TextAreaAttribute : Attribute
{
    public TextAreaAttribute()
    {
    }

    public TextAreaAttribute(int minLines, int maxLines)
    {
    }
}
