// Stand-in for Unity's Renderer (UnityEngine): draw order and visibility of a mesh-like component.
namespace UnityEngine;

/// <summary>Something drawn: enabled flag and sorting.</summary>
public class Renderer : Component
{
    [SerializeField] bool m_Enabled = true;
    [SerializeField] int m_SortingOrder;
    [SerializeField] string m_SortingLayerName = "Default";
    [SerializeField] Material m_Material;

    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    public string sortingLayerName { get => m_SortingLayerName; set => m_SortingLayerName = value; }
    public Material material { get => m_Material; set => m_Material = value; }
}
