// Stand-in for Unity's BoxCollider2D (UnityEngine): a 2-D box collider with size and offset.
namespace UnityEngine;

/// <summary>A 2-D box collider.</summary>
public class BoxCollider2D : Collider2D
{
    [SerializeField] Vector2 m_Size = Vector2.one;
    [SerializeField] Vector2 m_Offset;

    public Vector2 size { get => m_Size; set => m_Size = value; }
    public Vector2 offset { get => m_Offset; set => m_Offset = value; }
}
