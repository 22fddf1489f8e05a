// Stand-in for Unity's Collider2D (UnityEngine): a 2-D collider that can be switched off.
namespace UnityEngine;

/// <summary>A 2-D collider: enabled and trigger flags only.</summary>
public class Collider2D : Behaviour
{
    [SerializeField] bool m_IsTrigger;

    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
}
