using com.zaltelio.standards;
using UnityEngine;

/// <summary>
/// Shared base that gives each part of the blacksmith screen access to the one manager in the scene.
/// </summary>
public class BlacksmithElement : MonoBehaviour
{
    #region Variables

    BlacksmithManager _manager;
    public BlacksmithManager manager
    {
        get
        {
            if (_manager == null)
            {
                // The manager is looked up once, on first use, and cached after that.
                _manager = FindObjectOfType<BlacksmithManager>();
            }
            return _manager;
        }
    }

    #endregion
}
