// Stand-in for Unity's Collider (UnityEngine): a 3-D touch/physics shape that can be switched off.
namespace UnityEngine;

/// <summary>A 3-D collider: enabled and trigger flags only (no physics here).</summary>
public class Collider : Component
{
    [SerializeField] bool m_Enabled = true;
    [SerializeField] bool m_IsTrigger;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
}
