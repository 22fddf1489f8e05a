// Stand-in for Unity's DisallowMultipleComponent (UnityEngine): editor hint; no effect here.
using System;

namespace UnityEngine;

/// <summary>Editor hint; no effect here.</summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class DisallowMultipleComponent : Attribute
{
}
