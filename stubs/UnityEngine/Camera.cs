// Stand-in for Unity's Camera (UnityEngine): view settings; main is the first active camera tagged MainCamera.
namespace UnityEngine;

/// <summary>A camera: projection settings only, nothing is rendered.</summary>
public class Camera : Behaviour
{
    [SerializeField] float m_OrthographicSize = 5f;
    [SerializeField] float m_FieldOfView = 60f;

    public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
    public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }

    public static Camera main => System.Array.Find(FindObjectsOfType<Camera>(), c => c.enabled && c.CompareTag("MainCamera"));
}
