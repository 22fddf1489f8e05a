using UnityEngine;

/// <summary>
/// Shared base that gives each part of the main screen access to the one manager in the scene.
/// </summary>
public class MainScreenElement : MonoBehaviour
{
    #region Variables

    MainScreenManager _manager;
    public MainScreenManager manager
    {
        get
        {
            if (_manager == null)
            {
                // The manager is looked up once, on first use, and cached after that.
                _manager = FindObjectOfType<MainScreenManager>();
            }
            return _manager;
        }
    }

    #endregion
}
