// Stand-in for Unity's Camera (UnityEngine): main is the first active camera tagged MainCamera.
namespace UnityEngine;

/// <summary>A camera: nothing is rendered.</summary>
public class Camera : Behaviour
{
    public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));
}
