// Stand-in for Unity's Camera (UnityEngine): a camera component.
namespace UnityEngine;

/// <summary>A camera: nothing is rendered.</summary>
public class Camera : Behaviour
{
}
