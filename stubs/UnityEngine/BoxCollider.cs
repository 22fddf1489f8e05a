// Stand-in for Unity's BoxCollider (UnityEngine): a box-shaped collider.
namespace UnityEngine;

/// <summary>A box-shaped collider.</summary>
public class BoxCollider : Collider
{
}
