// Stand-in for Unity's ExecuteInEditMode (UnityEngine): editor hint; no effect here.
using System;

namespace UnityEngine;

/// <summary>Editor hint; no effect here.</summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class ExecuteInEditMode : Attribute
{
}
