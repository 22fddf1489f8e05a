using UnityEngine;

/// <summary>
/// Shared base that gives each part of the caravan screen access to the one manager in the scene.
/// </summary>
public class CaravanElement : MonoBehaviour
{
    #region Variables

    CaravanManager _manager;
    public CaravanManager manager
    {
        get
        {
            if (_manager == null)
            {
                // The manager is looked up once, on first use, and cached after that.
                _manager = FindObjectOfType<CaravanManager>();
            }
            return _manager;
        }
    }

    #endregion
}
