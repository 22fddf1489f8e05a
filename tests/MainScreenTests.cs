/*
 * Drives the main menu scene from end to end. The constructor registers the popup prefabs. Build
 * registers and loads a MainScreen scene whose manager, model, view and config controller are
 * wired by hand. Each test then clicks buttons or calls view methods and checks panels, popups,
 * scenes and server data. Connect starts the device login, Photon and Facebook and calls Answer,
 * so tests that need the connected title call it after Build. Part reads a named member of the
 * view or config and returns its GameObject, which is how hidden panels are checked.
 */
using System;
using System.Linq;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Core;
using com.zaltelio.standards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainScreenTests : GameTest
{
    /// <summary>
    /// Both fields are assigned by the scene builder in Build, so they are only usable after Build
    /// has run.
    /// </summary>
    MainScreenViewController view;
    ConfigViewController config;

    public MainScreenTests()
    {
        // The news, quests, warning and question menus need these popup prefabs, so they are
        // registered before any test body runs.
        Kit.Prefab<PopupModal>("PopupModals/ShowWarningPopup");
        Kit.Prefab<PopupModal>("PopupModals/ShowQuestionPopup");
        Kit.Prefab<PopupNews>("PopupModals/PopupNews");
        Kit.Prefab<PopupQuests>("PopupModals/PopupQuests");
    }

    // Opens the MainScreen scene as the editor holds it: title showing, login, config and service parts hidden.
    void Build(params string[] sceneNames)
    {
        // Both members are static, so they are reset here; otherwise one test's intro flag or
        // loader target would carry into the next.
        MainScreenViewController.canShowIntro = true;
        SceneLoader.levelLoaderScene = null;
        EngineHost.RegisterScene("MainScreen", () =>
        {
            Kit.Make<UIRoot>();
            Kit.Make<SoundManager>();
            var manager = Kit.Make<MainScreenManager>();
            var model = Kit.Make<MainScreenModel>("Model", manager.gameObject);
            config = Kit.Make<ConfigViewController>("Config");
            view = Kit.Make<MainScreenViewController>("View");
            // sceneNames both feeds the model and makes one button per name, so button i stands
            // for sceneNames[i].
            model.Set("sceneNames", sceneNames).Set("gameSparksConnection", Kit.Make<GameSparksConnectionHandler>("FB", manager.gameObject));
            manager.Set("_model", model).Set("_view", view);
            view.Set("configController", config).Set("millSpeed", new[] { 30f })
                .Set("sceneBtns", sceneNames.Select(x => Kit.Make<UIButton>(x)).ToArray());
            config.Set("languages", new[] { "Russian" });
            // These parts start hidden, so a test sees them active only after the code under test
            // shows them.
            foreach (var part in new[] { "loginPanel", "chooseNameBox", "btnLeaderboard", "btnAchievements" })
            {
                Part(view, part).SetActive(false);
            }
            foreach (var part in new[] { "creditsPopup", "changeNamePopup", "configPopup", "closeOverlay" })
            {
                Part(config, part).SetActive(false);
            }
        });
        SceneManager.LoadScene("MainScreen");
        // One frame lets the loaded scene's objects start before the test reads them.
        EngineHost.RunFrames(1);
    }

    /// <summary>
    /// The member can hold either a GameObject or a Component, and either way its GameObject is
    /// returned; a null member throws instead of returning null.
    /// </summary>
    static GameObject Part(object owner, string field)
    {
        var value = Kit.Get<object>(owner, field);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    static void Connect()
    {
        // Each service is started, and Answer then settles their replies; the title text changes
        // from Connecting to TapStart only once this has run.
        new DeviceAuthenticationRequest().Send(x => { });
        PhotonNetwork.ConnectUsingSettings("1");
        FB.Init();
        Answer();
    }

    [Fact]
    public void TitleWaitsForConnectionsThenLogsInWithFacebookAndNickname()
    {
        Build();
        var intro = Kit.Get<UILabel>(view, "introTextLabel");
        var nameInput = Kit.Get<UIInput>(view, "nameInput");
        // Before Connect, ActivateLoginPanel leaves the login panel closed.
        Assert.Equal("Connecting", intro.text);
        view.ActivateLoginPanel();
        Assert.False(Part(view, "loginPanel").activeSelf);

        Connect();
        Assert.Equal("TapStart", intro.text);
        view.ActivateLoginPanel();
        Assert.True(Part(view, "loginPanel").activeSelf);

        // The Facebook login leads to the nickname box with the input focused and the Facebook
        // user ID stored locally.
        Click(Kit.Get<UIButton>(view, "btnFB"));
        EngineHost.RunFrames(3);
        Assert.True(Part(view, "chooseNameBox").activeSelf);
        Assert.False(Part(view, "loginBox").activeSelf);
        Assert.True(nameInput.isSelected);
        Assert.Equal(FB.StandInUserId, LocalGameData.GeneralData.FBID);

        // An empty nickname is refused with a PleaseChooseNick warning. After a name is typed and
        // Answer runs, the name is saved both on the server and locally, and the login panel
        // closes.
        view.OnClickedLogin();
        Assert.Equal("PleaseChooseNick", Modals.Instance.currentPopupModal.GetBodyText());
        nameInput.value = "Hero";
        view.OnClickedLogin();
        Answer();
        Assert.Equal("Hero", GameSparksServer.Document.GetString("displayName"));
        Assert.Equal("Hero", LocalGameData.PersonalData.PlayerName);
        Assert.False(Part(view, "loginPanel").activeSelf);
        // One second later the block panel is gone, the 2500 starting gold is loaded, and the news
        // popup is open.
        EngineHost.RunSeconds(1);
        Assert.False(Part(view, "blockPanel").activeSelf);
        Assert.Equal(2500, LocalGameData.CurrencyData.Gold);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupNews>());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TapWithNameGoesStraightToMainPanels()
    {
        // With a name already stored, the tap skips the nickname step and closes the panels within
        // a second.
        LocalGameData.PersonalData.PlayerName = "Aria";
        Build();
        Connect();
        view.ActivateLoginPanel();
        EngineHost.RunSeconds(1);
        Assert.False(Part(view, "loginPanel").activeSelf);
        Assert.False(Part(view, "blockPanel").activeSelf);
    }

    /// <summary>
    /// On the same day with the text the server now sends, no popup opens; a different stored text
    /// or a date one day old each open it.
    /// </summary>
    [Theory]
    [InlineData(0, "New heroes in the caravan.", false)]
    [InlineData(0, "Old news", true)]
    [InlineData(1, "New heroes in the caravan.", true)]
    public void NewsOpensOnNewDayOrNewText(int daysAgo, string seen, bool opens)
    {
        Build();
        Connect();
        // Metadata is loaded first, and the stored date and text are set afterwards, so ScrollDown
        // compares the server news against these values.
        LocalGameData.MetaData.Refresh();
        Answer();
        LocalSaveData.LocalData.NewsDate = DateTime.Today.AddDays(-daysAgo);
        LocalSaveData.LocalData.NewsDescription = seen;
        view.ScrollDown();
        Assert.Equal(opens, UnityEngine.Object.FindObjectOfType<PopupNews>() != null);
    }

    /// <summary>
    /// Button 0 opens DeckScreen directly and leaves levelLoaderScene null; button 2 goes through
    /// the Loading scene with Gameplay as its target.
    /// </summary>
    [Theory]
    [InlineData(0, "DeckScreen", null)]
    [InlineData(2, "Loading", "Gameplay")]
    public void SceneButtonLoadsItsScene(int button, string scene, string target)
    {
        Build("DeckScreen", "", "Gameplay");
        Click(Kit.Get<UIButton[]>(view, "sceneBtns")[button]);
        EngineHost.RunFrames(1);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(target, SceneLoader.levelLoaderScene);
    }

    [Fact]
    public void EmptySceneEntryOpensQuestsAndFirstPlayArenaMovesTutorial()
    {
        // An empty scene name makes button 0 open quests. With FirstPlay set and a tutorial
        // manager in the scene, the Gameplay button leaves levelLoaderScene null.
        Build("", "Gameplay");
        Kit.Make<TutorialManager>().controller = Kit.Make<TutorialController>();
        var buttons = Kit.Get<UIButton[]>(view, "sceneBtns");
        Click(buttons[0]);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PopupQuests>());
        LocalGameData.GeneralData.FirstPlay = true;
        Click(buttons[1]);
        EngineHost.RunFrames(1);
        Assert.Null(SceneLoader.levelLoaderScene);
    }

    [Fact]
    public void BackKeyClosesInnermostLayerThenAsksToQuit()
    {
        Build();
        // Config, change name and credits are opened in turn, which stacks two panels.
        Click(Kit.Get<UIButton>(config, "btnConfig"));
        Click(Kit.Get<UIButton>(config, "btnChangeName"));
        Click(Kit.Get<UIButton>(config, "btnCredits"));
        Assert.Equal(2, config.OpenedPanel);

        // Each exit call closes only the innermost layer. With nothing open, the next call asks to
        // quit, and the positive button sets QuitRequested.
        view.OnClickedExit();
        Assert.False(config.CreditsPopup.activeSelf);
        Assert.Equal(1, config.OpenedPanel);
        view.OnClickedExit();
        Assert.False(config.ChangeNamePopup.activeSelf);
        Assert.True(config.ConfigPopup.activeSelf);
        view.OnClickedExit();
        Assert.False(config.ConfigPopup.activeSelf);
        Assert.False(config.CloseOverlay.activeSelf);
        Assert.Null(Modals.Instance.currentPopupModal);
        view.OnClickedExit();
        Assert.Equal("ConfirmExit", Modals.Instance.currentPopupModal.GetBodyText());
        Click(Kit.Get<UIButton>(Modals.Instance.currentPopupModal, "posBtn"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void ConfigButtonsCloseAndChangeSoundNameAndLanguage()
    {
        Build();
        Connect();
        Click(Kit.Get<UIButton>(config, "btnConfig"));
        // Closing credits drops the panel count to 1 and closing config drops it to 0, with the
        // overlay and both popups hidden.
        Click(Kit.Get<UIButton>(config, "btnCredits"));
        Click(Kit.Get<UIButton>(config, "btnCloseCredits"));
        Assert.Equal(1, config.OpenedPanel);
        Click(Kit.Get<UIButton>(config, "btnCloseConfig"));
        Assert.Equal(0, config.OpenedPanel);
        Assert.False(config.CreditsPopup.activeSelf || config.ConfigPopup.activeSelf || config.CloseOverlay.activeSelf);

        // One click on each button sets the music volume and the effects volume to 0.
        Click(Kit.Get<UIButton>(config, "btnMusic"));
        Click(Kit.Get<UIButton>(config, "btnSFX"));
        Assert.Equal(0f, LocalSaveData.LocalData.MusicVolume);
        Assert.Equal(0f, LocalSaveData.LocalData.SfxVolume);

        // The name change in config follows the same empty-name rule as the login.
        Click(Kit.Get<UIButton>(config, "btnChangeName"));
        Click(Kit.Get<UIButton>(config, "btnConfirmName"));
        Assert.Equal("PleaseChooseNick", Modals.Instance.currentPopupModal.GetBodyText());
        Kit.Get<UIInput>(config, "nameInput").value = "Bram";
        Click(Kit.Get<UIButton>(config, "btnConfirmName"));
        Answer();
        Assert.Equal("Bram", GameSparksServer.Document.GetString("displayName"));
        Assert.Equal("Bram", LocalGameData.PersonalData.PlayerName);
        Assert.False(config.ChangeNamePopup.activeSelf);

        // Language button 0 maps to the single "Russian" entry set up in Build.
        Click(Kit.Get<UIButton[]>(config, "languageBtns")[0]);
        Assert.Equal("Russian", LocalSaveData.LocalData.ChosenLanguage);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ServicesLoginShowsServiceButtonsAndTracksOnce()
    {
        Build();
        var login = Kit.Get<UIButton>(view, "btnServicesLogin");
        // A failed sign-in keeps the login button visible. A successful one hides it and logs
        // LOGIN_GOOGLEPLAY, and the single-event check still holds after GamePlatform.Init.
        Social.AuthenticationSucceeds = false;
        Click(login);
        Assert.True(login.gameObject.activeSelf);

        Social.AuthenticationSucceeds = true;
        Click(login);
        GamePlatform.Init("");
        Assert.False(login.gameObject.activeSelf);
        Assert.Single(FirebaseAnalytics.Events, x => x.name == "LOGIN_GOOGLEPLAY");
        // Each click on a service button opens its UI exactly once.
        Click(Kit.Get<UIButton>(view, "btnLeaderboard"));
        Click(Kit.Get<UIButton>(view, "btnAchievements"));
        Assert.Equal(1, Social.LeaderboardUIShown);
        Assert.Equal(1, Social.AchievementsUIShown);
    }

    [Theory]
    [InlineData(0, "gold", "Added 5000 Gold")]
    [InlineData(1, "diamond", "Added 5000 Diamond")]
    [InlineData(2, "heroExp", "Added 5000 HeroExp")]
    public void TestOptionAddsCurrencyAndTellsIt(int option, string currency, string text)
    {
        Build();
        Connect();
        // The option index picks which add method runs. Each method adds 5000 to the named balance
        // and reports it, e.g. gold becomes its earlier value plus 5000, with the message "Added
        // 5000 Gold".
        long before = Doc("balance").GetLong(currency).Value;
        new Action[] { view.OnClickAddGold, view.OnClickAddDiamond, view.OnClickAddHeroExp }[option]();
        Answer();
        Assert.Equal(before + 5000, Doc("balance").GetLong(currency));
        Assert.Equal(text, Modals.Instance.currentPopupModal.GetBodyText());
    }

    [Fact]
    public void TestTutorialSetsFlagAndReloads()
    {
        Build();
        // The flag is stored, and one frame later the Loading scene is active.
        view.OnClickTestTutorial();
        EngineHost.RunFrames(1);
        Assert.True(LocalSaveData.TutorialData.IsTestTutorialActive);
        Assert.Equal("Loading", SceneManager.GetActiveScene().name);
    }
}
