// Stand-in for Unity's SerializeField (UnityEngine): marks a private field as serialized, so Instantiate copies it.
using System;

namespace UnityEngine;

/// <summary>Marks a private field as serialized, so Instantiate copies it.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute
{
}
