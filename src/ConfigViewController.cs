/*
 * Runs the settings panel. Once StartConfigurations has bound the buttons, they open and close the
 * config, credits and rename popups, toggle music and sound effects, and store a chosen language.
 * OpenedPanel records how many panels are stacked. A new name is sent to GameSparks and kept
 * locally only when the reply has no errors.
 */
using GameSparks.Api.Requests;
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
    [SerializeField] private UIButton btnConfig;
    [SerializeField] private UIButton btnCloseConfig;
    [SerializeField] private UIButton btnCredits;
    [SerializeField] private UIButton btnCloseCredits;
    [SerializeField] private UIButton btnChangeName;
    [SerializeField] private UIButton btnCloseChangeName;
    [SerializeField] private UIButton btnConfirmName;
    [SerializeField] private UIInput nameInput;
    [SerializeField] private UIButton btnMusic;
    [SerializeField] private UIButton btnSFX;
    // one button per language, matched by index with languages
    [SerializeField] private UIButton[] languageBtns;
    /// <summary>
    /// Must hold at least as many entries as languageBtns, since StartConfigurations reads
    /// languages[i] for every button.
    /// </summary>
    [SerializeField] private string[] languages;

    public GameObject CreditsPopup { get { return creditsPopup; } }

    public GameObject ChangeNamePopup { get { return changeNamePopup; } }

    public GameObject ConfigPopup { get { return configPopup; } }

    public GameObject CloseOverlay { get { return closeOverlay; } }

    /// <summary>
    /// Depth of the open panels: 1 while the config panel is open, 2 while the credits are open.
    /// </summary>
    public int OpenedPanel
    {
        get { return openedPanel; }
        set { openedPanel = value; }
    }

    #endregion

    /// <summary>
    /// Binds the buttons of the config panel and its popups.
    /// </summary>
    public void StartConfigurations()
    {
        // No button works until this runs. Set replaces any handler already on a button, so
        // calling it again does not double the handlers.
        EventDelegate.Set(btnConfig.onClick, () => ShowConfig(true));
        EventDelegate.Set(btnCloseConfig.onClick, () => ShowConfig(false));
        EventDelegate.Set(btnCredits.onClick, () => ShowCredits(true));
        EventDelegate.Set(btnCloseCredits.onClick, () => ShowCredits(false));
        EventDelegate.Set(btnChangeName.onClick, () => changeNamePopup.SetActive(true));
        EventDelegate.Set(btnCloseChangeName.onClick, () => changeNamePopup.SetActive(false));
        EventDelegate.Set(btnConfirmName.onClick, () => OnClickedChangeName());
        EventDelegate.Set(btnMusic.onClick, () => SoundManager.Instance.ToggleMusic());
        EventDelegate.Set(btnSFX.onClick, () => SoundManager.Instance.ToggleSFX());

        for (int i = 0; i < languageBtns.Length; i++)
        {
            // The delegate reaches the private method by its name. Its first parameter is fixed to
            // this button's language, so button 1 passes languages[1].
            EventDelegate action = new EventDelegate(this, "OnClickedLanguage");
            action.parameters[0].value = languages[i];
            EventDelegate.Set(languageBtns[i].onClick, action);
        }
    }

    #region Button callbacks

    /// <summary>
    /// Closing the config also hides the overlay and sets the depth to 0, even if the credits are
    /// still open above it.
    /// </summary>
    private void ShowConfig(bool _active)
    {
        configPopup.SetActive(_active);
        closeOverlay.SetActive(_active);
        openedPanel = _active ? 1 : 0;
    }

    /// <summary>
    /// Closing the credits sets the depth back to 1, because the credits open on top of the config
    /// panel.
    /// </summary>
    private void ShowCredits(bool _active)
    {
        creditsPopup.SetActive(_active);
        openedPanel = _active ? 2 : 1;
    }

    // sends the new name the same way the login does, and keeps it once the server accepts it
    private void OnClickedChangeName()
    {
        string newName = nameInput.value;
        // Only the exact empty string is refused; a name made only of spaces is still sent.
        if (newName != string.Empty)
        {
            new ChangeUserDetailsRequest().SetDisplayName(newName).Send((response) =>
            {
                // On an error reply nothing changes: the popup stays open and the old name is
                // kept.
                if (!response.HasErrors)
                {
                    LocalGameData.PersonalData.PlayerName = newName;
                    changeNamePopup.SetActive(false);
                }
            });
        }
        else
        {
            Modals.ShowWarning(null, LangKeys.PleaseChooseNick);
        }
    }

    private void OnClickedLanguage(string _language)
    {
        // Only the save data changes here; no shown text is refreshed.
        LocalSaveData.LocalData.ChosenLanguage = _language;
    }

    #endregion
}
