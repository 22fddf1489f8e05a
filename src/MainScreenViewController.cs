using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using Facebook.Unity;
using com.zaltelio.standards;

public class MainScreenViewController : MainScreenElement
{
    #region Editor Variables
    [SerializeField] private ConfigViewController configController;
    [SerializeField] private UIButton[] sceneBtns;
    [SerializeField] private Transform[] mills;
    [SerializeField] private float[] millSpeed;
    [SerializeField] private UIWidget titleWidget;
    // GameObject used to calculate the scrollView size
    [SerializeField] private GameObject dummyContainer;
    [SerializeField] private GameObject blockPanel;
    [SerializeField] private GameObject debugPanel;
    [SerializeField] private UILabel debugLabel;
    [SerializeField] private UIScrollView scrollView;
    [SerializeField] private UIButton btnServicesLogin;
    [SerializeField] private UIButton btnLeaderboard;
    [SerializeField] private UIButton btnAchievements;
    [SerializeField] private UILabel introTextLabel;
    [SerializeField] private GameObject loginPanel;
    [SerializeField] private GameObject loginBox;
    [SerializeField] private GameObject chooseNameBox;
    [SerializeField] private UIInput nameInput;
    [SerializeField] private UIButton btnFB;
    #endregion

    // flag that check if the player has logged in the sever
    private bool connected;

    // flag that check if the intro animation has been played
    public static bool canShowIntro = true;


    #region Init
    private void Awake()
    {
        // check if the intro animation needs to be played
        if (!canShowIntro)
        {
            // setup the blackPanel and the scrollView to the available state
            blockPanel.SetActive(false);
            titleWidget.gameObject.SetActive(false);
        }
        // Reset before any layout change so the scroll view starts from its top whether or not the
        // intro is skipped.
        scrollView.ResetPosition();
    }

    private void OnEnable()
    {
        connected = false;
        introTextLabel.text = Localization.Get("Connecting", true);
        // Subscribe before checking the sign-in state, so a sign-in that completes after this
        // point still reaches OnGamePlatformSigned.
        Singleton<GamePlatform>.Instance.GamePlatformInitialized += OnGamePlatformSigned;
        // If the platform was already signed in, the event has already fired, so the handler is
        // called directly to update the buttons.
        if (GamePlatform.isSignedIn())
        {
            OnGamePlatformSigned(true);
        }
    }

    private void OnDisable()
    {
        // Unsubscribe to match OnEnable, otherwise the singleton keeps a reference to a disabled
        // or destroyed controller.
        Singleton<GamePlatform>.Instance.GamePlatformInitialized -= OnGamePlatformSigned;
        StopAllCoroutines();
    }

    //link to the event called when the player log in his facebook account
    private void FacebookConnected()
    {
        Singleton<AnalyticsController>.Instance.TrackLoginFB();

        DeactivateLoginPanel();
    }


    // method to activate the login panel on click on the center button of the TitleScene
    public void ActivateLoginPanel()
    {
        // The label only shows TapStart once Update has seen every connection ready, so this check
        // keeps the login panel closed until then.
        if (introTextLabel.text == Localization.Get("TapStart", true))
        {
            if (GameSparks.Core.GS.Authenticated && !string.IsNullOrEmpty(LocalGameData.PersonalData.PlayerName))
            {
                // if the player is connected and has already logged in, directly go ton the main panels
                ScrollDown();
            }
            else
            {
                // otherwise activate the loginPanel
                loginPanel.SetActive(true);
            }
        }
    }

    // method call to swap from Facebbook login panel to User nickname panel
    public void DeactivateLoginPanel()
    {
        // if the facebook loging went well, switch to the username choice
        if (GameSparks.Core.GS.Authenticated)
        {
            chooseNameBox.SetActive(true);
            // Focus the nickname field right away so the player can type without tapping it first.
            OnClickedEditName(nameInput);
            loginBox.SetActive(false);
        }
    }

    // method to focus on the name input at the start 
    public void OnClickedEditName(UIInput _input)
    {
        _input.isSelected = true;
    }

    // method to log in on the server with the username
    public void OnClickedLogin()
    {
        // Only an empty string is rejected; a whitespace-only name is still sent to the server.
        if (nameInput.value != string.Empty)
        {
            // set the new username to server
            new ChangeUserDetailsRequest().SetDisplayName(nameInput.value).Send((response) =>
            {
                // Local name, panel and analytics change only after the server accepts the name;
                // on error the panel stays open with no message.
                if (!response.HasErrors)
                {
                    LocalGameData.PersonalData.PlayerName = nameInput.value;
                    loginPanel.SetActive(false);

                    // directly go to the main panels
                    ScrollDown();
                    // Analytics is tied to the user id only after a nickname exists.
                    FirebaseAnalytics.SetUserId(LocalGameData.GeneralData.UserID);

                    if (!GamePlatform.isSignedIn())
                    {
                        OnClickedServicesLogin();
                    }
                }
            });
        }
        else
        {
            Modals.ShowWarning(null, LangKeys.PleaseChooseNick);
        }
    }

    // method to go to the main panel
    public void ScrollDown()
    {
        // Same guard as ActivateLoginPanel, so the intro never plays before the GameSparks session
        // is authenticated.
        if (!GameSparks.Core.GS.Authenticated)
        {
            // if the player is still not logged in, stop the transition
            return;
        }

        StartCoroutine(IntroAnim());
        InitGame();
        Singleton<AnalyticsController>.Instance.TrackStartGame();
    }

    // method to initialize the main panel, activate all listeners
    public void StartMainScreen()
    {
        manager.model.GameSparksConnection.OnFacebookConnected += FacebookConnected;

        configController.StartConfigurations();

        // set the scene change calllback for the button on the left panel
        for (int i = 0; i < sceneBtns.Length; i++)
        {
            // One delegate per button, with the scene name matched by index, so sceneBtns must not
            // be longer than SceneNames.
            EventDelegate action = new EventDelegate(this, "ChangeScene");
            action.parameters[0].value = manager.model.SceneNames[i];
            EventDelegate.Set(sceneBtns[i].onClick, action);
        }

        // set the services login calllback for the button on the left panel
        EventDelegate.Set(btnServicesLogin.onClick, () => OnClickedServicesLogin());

        // set the leaderboard calllback for the button on the left panel
        EventDelegate.Set(btnLeaderboard.onClick, () => OnClickedLeaderboard());

        // set the achievements calllback for the button on the left panel
        EventDelegate.Set(btnAchievements.onClick, () => OnClickedAchievements());

        // set the Facebook login calllback for the button on the facebook login panel
        EventDelegate.Set(btnFB.onClick, () => manager.model.GameSparksConnection.ConnectWithFacebook());

        // start rotate animation on the 3 turnings above the metallic sign
        StartCoroutine(RotateMills());

        // The scroll view size is only correct after layout, so positioning waits a frame.
        StartCoroutine(WaitForScrollView());

        // if it's a testing build --> show the name of the server environment
        if (GameSparksSettings.PreviewBuild)
        {
            debugPanel.SetActive(true);
            // The label is only set when the key matches one of these values; otherwise the debug
            // panel shows whatever text it already had.
            if (GameSparksSettings.ApiKey.Equals("YOUR_DEV_API_KEY"))
            {
                debugLabel.text = "BATL DEV";
            }
            else if (GameSparksSettings.ApiKey.Equals("YOUR_TEST_API_KEY"))
            {
                debugLabel.text = "BATL TEST";
            }
            else if (GameSparksSettings.ApiKey.Equals("YOUR_LIVE_API_KEY"))
            {
                debugLabel.text = "BATL LIVE";
            }
        }
    }

    #endregion

    // coroutine required to calculate the scrollview size on the next update
    private IEnumerator WaitForScrollView()
    {
        yield return new WaitForEndOfFrame();
        scrollView.ResetPosition();
        if (!canShowIntro)
        {
            // setup the scrollView at its end position
            dummyContainer.transform.localPosition = new Vector3(0, -scrollView.panel.height, 0);
        }
    }

    // only used to check if the logged in is completed, to enable the start button on Title Scene
    private void Update()
    {
        // The connected flag makes the label change happen once per enable, not every frame.
        if (GameSparks.Core.GS.Authenticated && PhotonNetwork.connected && FB.IsInitialized && !connected)
        {
            connected = true;
            introTextLabel.text = Localization.Get("TapStart", true);
        }
    }

    // assign default content of local storage to be shown and setup the news popup updater
    private void InitGame()
    {
        LocalGameData.CurrencyData.Refresh();
        var metadata = LocalGameData.MetaData.GameNewsMetadata;
        // The news popup shows on a new day, or when the first description differs from the one
        // stored locally.
        if ((DateTime.Today - LocalSaveData.LocalData.NewsDate).Days > 0 || (metadata.Descriptions != null && !LocalSaveData.LocalData.NewsDescription.Equals(metadata.Descriptions[0])))
        {
            // reset the news notification date
            LocalSaveData.LocalData.NewsDate = DateTime.Today;
            Modals.ShowNewsPopup();
        }
    }

    #region Button callbacks

    // callback to switch from the battle card scene to the other main scenes
    private void ChangeScene(string sceneName)
    {
        // A button mapped to an empty scene name opens the quests popup instead of loading a
        // scene.
        if (string.IsNullOrEmpty(sceneName))
        {
            Modals.ShowQuestsPopup();
        }
        else
        if (sceneName.Equals(SceneLoader.sceneGameplay))
        {
            // On the first play the tutorial moves forward instead of entering gameplay.
            if (!LocalGameData.GeneralData.FirstPlay)
            {
                SceneLoader.Load(sceneName);
            }
            else
            {
                Singleton<TutorialManager>.Instance.controller.ChangeTutorialPart();
            }
        }
        else
        {
            SceneManager.LoadScene(sceneName);
        }
    }

    // called when the system has log in the google play services
    private void OnGamePlatformSigned(bool _isSigned)
    {
        if (_isSigned)
        {
            btnServicesLogin.gameObject.SetActive(false);
            btnLeaderboard.gameObject.SetActive(true);
            btnAchievements.gameObject.SetActive(true);
            // The GPSigned flag makes the Google Play login be tracked only once per device, not
            // on every sign-in.
            if (PlayerPrefs.GetInt("GPSigned") != 1)
            {
                Singleton<AnalyticsController>.Instance.TrackLoginGP();
            }
            PlayerPrefs.SetInt("GPSigned", 1);
        }
    }

    // try log in google play services
    private void OnClickedServicesLogin()
    {
        GamePlatform.Init("YOUR_GOOGLE_PROJECT_NUMBER");
    }

    // show google play leaderboards
    private void OnClickedLeaderboard()
    {
        GamePlatform.ShowLeaderboards();
    }

    // show google play achievements
    private void OnClickedAchievements()
    {
        GamePlatform.ShowAchievements();
    }

    // called on Android back button down
    public void OnClickedExit()
    {
        // Back closes the innermost open layer first: credits (OpenedPanel 2), then the rename
        // popup, then config; with nothing open it asks to quit.
        if (configController.OpenedPanel == 2)
        {
            configController.CreditsPopup.SetActive(false);
            configController.OpenedPanel--;
        }
        else if (configController.ChangeNamePopup.activeSelf)
        {
            configController.ChangeNamePopup.SetActive(false);
        }
        else
        if (configController.ConfigPopup.activeSelf)
        {
            configController.ConfigPopup.SetActive(false);
            configController.CloseOverlay.SetActive(false);
        }
        else
        {
            Modals.ShowQuestionPopup(ExitConfirm, null, LangKeys.ConfirmExit);
        }
    }

    // application confirmed exit
    private void ExitConfirm()
    {
        Application.Quit();
    }

    #endregion

    // simple logo animation from the title scene
    private IEnumerator IntroAnim()
    {
        // Cleared at once so later Awake or WaitForScrollView calls skip the intro and place the
        // list at its end.
        canShowIntro = false;
        TweenPosition.Begin(titleWidget.gameObject, .5F, new Vector3(0, titleWidget.height + titleWidget.transform.localPosition.y, 0)).method = UITweener.Method.EaseOut;
        TweenPosition.Begin(dummyContainer, .5F, new Vector3(0, -scrollView.panel.height, 0)).method = UITweener.Method.EaseOut;

        // Realtime wait matches the 0.5 s tweens even if the time scale is changed.
        yield return new WaitForSecondsRealtime(.5f);

        blockPanel.SetActive(false);
        titleWidget.gameObject.SetActive(false);
    }

    // rotate the mills above the metallic sign
    private IEnumerator RotateMills()
    {
        while (true)
        {
            for (int i = 0; i < mills.Length; ++i)
            {
                // The rotation is applied every 0.1 s, so each mill turns in steps of millSpeed ×
                // 0.1 degrees. millSpeed needs at least as many entries as mills.
                mills[i].transform.Rotate(Vector3.forward * millSpeed[i] * 0.1f);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }


    // only for api test required
    public void OnClickShowHideTestOptions(GameObject go)
    {
        go.SetActive(!go.activeSelf);
    }

    // only for api test required
    public void OnClickTestTutorial()
    {
        LocalSaveData.TutorialData.IsTestTutorialActive = true;
        SceneLoader.Load(SceneLoader.sceneLoading);
    }

    // only for api test required
    public void OnClickAddGold()
    {
        LocalGameData.CurrencyData.AddGold(5000);
        Modals.ShowWarning();
        Singleton<Modals>.Instance.currentPopupModal.SetBodyText("Added 5000 Gold");
    }

    // only for api test required
    public void OnClickAddDiamond()
    {
        LocalGameData.CurrencyData.AddDiamond(5000);
        Modals.ShowWarning();
        Singleton<Modals>.Instance.currentPopupModal.SetBodyText("Added 5000 Diamond");
    }

    // only for api test required
    public void OnClickAddHeroExp()
    {
        LocalGameData.CurrencyData.AddHeroExp(5000);
        Modals.ShowWarning();
        Singleton<Modals>.Instance.currentPopupModal.SetBodyText("Added 5000 HeroExp");
    }
}
