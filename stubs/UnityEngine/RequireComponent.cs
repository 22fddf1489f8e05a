// Stand-in for Unity's RequireComponent (UnityEngine): AddComponent adds the named components first when missing.
using System;

namespace UnityEngine;

/// <summary>AddComponent adds the named components first when missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public readonly Type m_Type0;
    public readonly Type m_Type1;

    public RequireComponent(Type requiredComponent)
    {
        m_Type0 = requiredComponent;
    }

    public RequireComponent(Type requiredComponent, Type requiredComponent2)
    {
        m_Type0 = requiredComponent;
        m_Type1 = requiredComponent2;
    }
}
