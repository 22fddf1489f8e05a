using UnityEngine;

/// <summary>
/// Shared base that gives each part of the tavern screen access to the one manager in the scene.
/// </summary>
public class TavernElement : MonoBehaviour
{
    #region Variables

    TavernManager _manager;
    public TavernManager manager
    {
        get
        {
            if (_manager == null)
            {
                // The manager is looked up once, on first use, and cached after that.
                _manager = FindObjectOfType<TavernManager>();
            }
            return _manager;
        }
    }

    #endregion
}
