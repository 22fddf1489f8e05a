// Stand-in for Unity's LoadSceneMode (UnityEngine.SceneManagement): the loaded scene replaces the current one.
namespace UnityEngine.SceneManagement;

/// <summary>How LoadScene treats the scene already loaded.</summary>
public enum LoadSceneMode
{
    Single = 0
}
