// Stand-in for Unity's Collider (UnityEngine): a 3-D touch/physics shape that can be switched off.
namespace UnityEngine;

/// <summary>A 3-D collider: the enabled flag only (no physics here).</summary>
public class Collider : Component
{
    [SerializeField] bool m_Enabled = true;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
}
