// Stand-in for Unity's LoadSceneMode (UnityEngine.SceneManagement): replace the scene or add to it.
namespace UnityEngine.SceneManagement;

/// <summary>How LoadScene treats the scene already loaded.</summary>
public enum LoadSceneMode
{
    Single = 0,
    Additive = 1
}
