// Stand-in for Unity's BoxCollider (UnityEngine): a box collider (NGUI sizes it to a widget).
namespace UnityEngine;

/// <summary>A box-shaped collider with size and center.</summary>
public class BoxCollider : Collider
{
    [SerializeField] Vector3 m_Size = Vector3.one;
    [SerializeField] Vector3 m_Center;

    public Vector3 size { get => m_Size; set => m_Size = value; }
    public Vector3 center { get => m_Center; set => m_Center = value; }
}
