// Stand-in for Unity's HideInInspector (UnityEngine): inspector hint; no effect here.
using System;

namespace UnityEngine;

/// <summary>Inspector hint; no effect here.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute
{
}
