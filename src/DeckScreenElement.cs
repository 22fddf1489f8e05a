/*
 * Gives every deck screen part a manager property that finds the scene's DeckScreenManager on
 * first use and caches it.
 */
using UnityEngine;

public class DeckScreenElement : MonoBehaviour {

    #region Variables

    DeckScreenManager _manager;
    public DeckScreenManager manager
    {
        get
        {
            if (_manager == null)
            {
                _manager = GameObject.FindObjectOfType<DeckScreenManager>();
            }
            return _manager;
        }
    }

    #endregion
}
