// Stand-in for Unity's Renderer (UnityEngine): draw order of a mesh-like component.
namespace UnityEngine;

/// <summary>Something drawn: its sorting order.</summary>
public class Renderer : Component
{
    [SerializeField] int m_SortingOrder;

    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
}
