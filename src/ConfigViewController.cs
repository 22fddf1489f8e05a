using UnityEngine;

/// <summary>
/// Settings panel with its credits and rename popups.
/// </summary>
public class ConfigViewController : MonoBehaviour
{
    #region Variables

    [SerializeField] private GameObject creditsPopup;
    [SerializeField] private GameObject changeNamePopup;
    [SerializeField] private GameObject configPopup;
    [SerializeField] private GameObject closeOverlay;
    [SerializeField] private int openedPanel;

    public GameObject CreditsPopup { get { return creditsPopup; } }

    public GameObject ChangeNamePopup { get { return changeNamePopup; } }

    public GameObject ConfigPopup { get { return configPopup; } }

    public GameObject CloseOverlay { get { return closeOverlay; } }

    /// <summary>
    /// Depth of the open panels: 2 while the credits are open.
    /// </summary>
    public int OpenedPanel
    {
        get { return openedPanel; }
        set { openedPanel = value; }
    }

    #endregion

    public void StartConfigurations()
    {
    }
}
