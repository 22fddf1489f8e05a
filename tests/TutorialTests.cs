/*
 * Tests the tutorial as it moves through the main screen, Loading, Blacksmith, Caravan and Tavern
 * scenes on a simulated engine host. The constructor builds one TutorialController with its hand
 * pointer and registers a MainScreen factory that wires four building buttons, the model, the view
 * and the tutorial handler. Each test sets the step with At, opens a scene, clicks and advances
 * frames or seconds. It then asserts the hand position, which buttons are enabled, the active
 * scene and the popup. The fields main and buildings are filled again whenever MainScreen loads,
 * so they stay null until a test opens that scene.
 */
using System.Linq;
using com.zaltelio.standards;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : GameTest
{
    // Building order on the main screen; the controller finds a building by its scene.
    static readonly string[] Scenes = { "Tavern", "Caravan", "Gameplay", "Blacksmith" };

    /// <summary>
    /// Assigned inside the Build callback; the hand lookup right after Build reads it, so the
    /// callback must have run by then.
    /// </summary>
    TutorialController tutorial;
    readonly GameObject hand;
    TutorialMainScreenHandler main;
    /// <summary>
    /// In the same order as Scenes; the indexes used in the tests (0 Tavern, 1 Caravan, 2 Gameplay,
    /// 3 Blacksmith) rely on this.
    /// </summary>
    UIButton[] buildings;

    public TutorialTests()
    {
        // Defaults to a first play so the tutorial runs; the theory overrides this per case.
        LocalGameData.GeneralData.FirstPlay = true;
        Kit.Prefab<PopupModal>("PopupModals/ShowTutorialPopup");
        EngineHost.Build(() =>
        {
            var manager = Kit.Make<TutorialManager>();
            tutorial = manager.controller = Kit.Fill(manager.gameObject.AddComponent<TutorialController>());
        });
        hand = Kit.Get<GameObject>(tutorial, "hand");
        // Starts hidden so the tests can tell when the tutorial turns it on.
        hand.SetActive(false);
        EngineHost.RegisterScene("MainScreen", () =>
        {
            Kit.Make<UIRoot>();
            Kit.Make<SoundManager>();
            var manager = Kit.Make<MainScreenManager>();
            var model = Kit.Make<MainScreenModel>("Model", manager.gameObject).Set("sceneNames", Scenes)
                .Set("gameSparksConnection", Kit.Make<GameSparksConnectionHandler>("FB", manager.gameObject));
            // Each button is named after its scene; the index argument of the lambda is not used.
            buildings = Scenes.Select((x, i) => Kit.Make<UIButton>(x)).ToArray();
            for (int i = 0; i < buildings.Length; i++)
            {
                // The buttons sit at x 0, 10, 20 and 30. The tests expect the hand at x 120, 140
                // and 160 when it points at Caravan, Gameplay and Blacksmith.
                buildings[i].transform.position = new Vector3(10 * i, 0, 0);
                Kit.Make<UILabel>("Name", buildings[i].gameObject);
            }
            var view = Kit.Make<MainScreenViewController>("View").Set("sceneBtns", buildings).Set("millSpeed", new[] { 30f });
            view.Set("configController", Kit.Make<ConfigViewController>("Config").Set("languages", new[] { "" }));
            manager.Set("_model", model).Set("_view", view);
            // The handler gets the same buttons, plus a UIWidget added to each building.
            main = Kit.Make<TutorialMainScreenHandler>("Tutorial").Set("sceneBtns", buildings)
                .Set("buildings", buildings.Select(x => x.gameObject.AddComponent<UIWidget>()).ToArray());
            // These panels start hidden so the tests can see the tutorial show or hide them.
            foreach (var part in new[] { "overlay", "loginPanel", "gameServicesPanel" })
            {
                Part(part).SetActive(false);
            }
        });
    }

    /// <summary>
    /// Player gets 2 and 28, the same IDs as the cards the forge test expects to collect. m is set
    /// only by the scene callback, so it stays null unless Open actually loads Blacksmith.
    /// </summary>
    static BlacksmithManager Blacksmith()
    {
        BlacksmithManager m = null;
        BlacksmithBuilders.Player(2, 28);
        EngineHost.RegisterScene("Blacksmith", () =>
        {
            m = BlacksmithBuilders.Smithy();
            Kit.Make<TutorialBlacksmithHandler>();
        });
        Open("Blacksmith");
        return m;
    }

    GameObject Part(string field) => Kit.Get<GameObject>(main, field);

    /// <summary>
    /// Every test that sets a step also forces tutorial part 1.
    /// </summary>
    void At(int step)
    {
        tutorial.Set("currentTutorialPart", 1).Set("currentStep", step);
    }

    /// <summary>
    /// LoadScene takes effect on a later frame, so two frames run before the caller inspects the
    /// new scene.
    /// </summary>
    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.RunFrames(2);
    }

    /// <summary>
    /// A fresh snapshot on each read, so compare it after every action that can change locks.
    /// </summary>
    bool[] Unlocked => buildings.Select(x => x.isEnabled).ToArray();

    [Fact]
    public void FirstVisitPlaysIntroThenPointsAtCaravan()
    {
        Open("MainScreen");
        Assert.False(hand.activeSelf);
        Assert.Null(Modals.Instance.currentPopupModal);

        // Nothing appears on open; the intro overlay and the first popup are expected only after
        // five seconds.
        EngineHost.RunSeconds(5);
        Assert.True(Part("overlay").activeSelf);
        Assert.False(MainScreenViewController.canShowIntro);
        Assert.Equal(new[] { false, false, false, false }, Unlocked);
        var popup = Modals.Instance.currentPopupModal;
        Assert.Equal("TutorialPart_B1", popup.GetBodyText());

        // Accepting the popup starts part 1: the hand moves to Caravan (x 10 to 120) and only that
        // building is enabled.
        Click(Kit.Get<UIButton>(popup, "posBtn"));
        Assert.Equal(1, tutorial.CurrentTutorialPart);
        Assert.True(hand.activeSelf);
        Assert.Equal(new Vector3(120, 0, 0), hand.transform.position);
        Assert.Equal(new[] { false, true, false, false }, Unlocked);
        // Tavern is still disabled, so only the Caravan click should change the scene, one frame
        // later.
        Click(buildings[0]);
        Click(buildings[1]);
        EngineHost.RunFrames(1);
        Assert.Equal("Caravan", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    // Each trip through Loading builds a tutorial manager and a sound manager, as the scene holds them.
    static void Loading()
    {
        HeroBuilders.Player();
        // The factory runs on every load of Loading, not just the first.
        EngineHost.RegisterScene("Loading", () =>
        {
            Kit.Make<LevelLoader>();
            Kit.Fill(Kit.Make<TutorialManager>().gameObject.AddComponent<TutorialController>());
            Kit.Make<SoundManager>();
        });
    }

    [Fact]
    public void TripsThroughLoadingKeepOneTutorialAndOneSoundManager()
    {
        Loading();
        // The first-play flag is set in the stored general document rather than in LocalGameData.
        Doc("general").BaseData["firstPlay"] = true;
        SceneManager.LoadScene("Loading");
        EngineHost.RunSeconds(6);
        Click(Kit.Get<UIButton>(Modals.Instance.currentPopupModal, "posBtn"));
        At(7);
        // The test jumps to step 7 before returning to the main screen, where the hand is expected
        // on Blacksmith (x 30 to 160).
        SceneLoader.Load(SceneLoader.sceneMainScreen);
        EngineHost.RunSeconds(6);
        Assert.Equal("MainScreen", SceneManager.GetActiveScene().name);
        Assert.True(Modals.Instance.currentPopupModal == null);
        Assert.Equal(new Vector3(160, 0, 0), hand.transform.position);
        // The constructor, Loading and MainScreen each create a manager. Single checks that only
        // one TutorialManager and one SoundManager survive, and that music started once.
        Assert.Single(Object.FindObjectsOfType<TutorialManager>());
        Assert.Single(Object.FindObjectsOfType<SoundManager>());
        Assert.Single(Kit.Get<AudioSource>(SoundManager.Instance, "musicSource").PlayedClips);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TestTutorialAfterAFinishedGuideStartsAtTheFirstAccess()
    {
        At(16);
        Open("MainScreen");
        // Gameplay is clicked with the guide at a late step; then the test tutorial is started
        // from the view.
        Click(buildings[2]);
        Loading();
        Object.FindObjectOfType<MainScreenViewController>().OnClickTestTutorial();
        EngineHost.RunSeconds(6);
        // Replaying the tutorial shows the first popup again and points at Caravan as on a first
        // visit.
        Assert.Equal("TutorialPart_B1", Modals.Instance.currentPopupModal.GetBodyText());
        Click(Kit.Get<UIButton>(Modals.Instance.currentPopupModal, "posBtn"));
        Assert.Equal(new Vector3(120, 0, 0), hand.transform.position);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void MainScreenStepsOnReturnVisitsOnly(bool firstPlay)
    {
        LocalGameData.GeneralData.FirstPlay = firstPlay;
        At(7);
        Open("MainScreen");
        // With the same step, a first play shows the hand on Blacksmith and unlocks only it; a
        // return visit hides the hand and unlocks every building.
        Assert.Equal(firstPlay, hand.activeSelf);
        Assert.Equal(new[] { !firstPlay, !firstPlay, !firstPlay, true }, Unlocked);
        if (firstPlay)
        {
            Assert.Equal(new Vector3(160, 0, 0), hand.transform.position);
        }
    }

    [Fact]
    public void AfterTavernArenaLeadsToLoginAndEndsTutorial()
    {
        At(16);
        Open("MainScreen");
        // At this step the dummy widget is expected 300 units below the negative height of the
        // main scroll view's panel.
        Assert.Equal(-Kit.Get<UIScrollView>(main, "mainSV").panel.height - 300, Kit.Get<UIWidget>(main, "dummyWidget").transform.localPosition.y);
        Assert.Equal(new Vector3(140, 0, 0), hand.transform.position);
        Assert.Equal(new[] { false, false, true, false }, Unlocked);

        // Clicking Gameplay here keeps the main screen and ends the tutorial. The hand and overlay
        // go, the login panels appear, every building unlocks, FirstPlay clears and a completion
        // event is logged.
        Click(buildings[2]);
        EngineHost.RunFrames(1);
        Assert.Equal("MainScreen", SceneManager.GetActiveScene().name);
        Assert.False(hand.activeSelf);
        Assert.True(Part("loginPanel").activeSelf);
        Assert.True(Part("gameServicesPanel").activeSelf);
        Assert.False(Part("overlay").activeSelf);
        Assert.Equal(new[] { true, true, true, true }, Unlocked);
        Assert.False(LocalGameData.GeneralData.FirstPlay);
        Assert.Contains(FirebaseAnalytics.Events, x => x.name == "TUTORIAL_COMPLETED");
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void BlacksmithForgesLocallyGivesFirstCardsThenBack()
    {
        At(8);
        var m = Blacksmith();
        // The test moves booster type 1 to x 3; after the forge click the hand is expected at
        // twice that x.
        m.cardBoosterVC.BoosterTypes[1].transform.position = new Vector3(3, 0, 0);
        var forge = m.controller.ForgeObjList[0];
        // Saved so the final check can show that the whole guided forge sent no server request.
        int sent = GameSparksServer.Requests.Count;
        var back = Kit.Get<UIButton>(Object.FindObjectOfType<TutorialBlacksmithHandler>(), "btnBack");
        // Disabled first, so the later check shows that the tutorial re-enables it after
        // collection.
        back.isEnabled = false;
        Assert.True(hand.activeSelf);
        Assert.Equal(new[] { true, false, false, false }, m.controller.SmithButtons.Select(x => x.isEnabled));
        Assert.Equal(new[] { false, true, false, false }, m.cardBoosterVC.BoosterTypes.Select(x => x.isEnabled));
        Assert.False(m.cardBoosterVC.BoosterTypeCloseButtons[0].isEnabled);

        Click(forge.ForgeButton);
        Assert.True(m.cardBoosterVC.IsBoosterOpen);
        Assert.Equal(new Vector3(6, 0, 0), hand.transform.position);
        Click(m.cardBoosterVC.BoosterTypes[1]);
        Assert.Equal(ForgeObj.ForgeStatus.WORKING, forge.CurrentForgeStatus);
        // The hand is expected at twice the Finish Now button's position plus (180, 60, 0).
        Assert.Equal(forge.FinishNowButton.transform.position * 2 + new Vector3(180, 60, 0), hand.transform.position);
        Click(forge.FinishNowButton);
        Assert.False(hand.activeSelf);
        Assert.True(m.cardCollectVC.IsCollectOpen);
        // While the collect view is open, every forge button stays disabled.
        Assert.False(forge.ForgeButton.isEnabled || forge.UpgradeButton.isEnabled || forge.FinishNowButton.isEnabled);

        EngineHost.RunSeconds(3);
        var cards = Kit.Get<GameObject[]>(m.cardCollectVC, "collectCards");
        // Five cards are expected, three with ID 28 and two with ID 2, in that order.
        Assert.Equal(new[] { 28, 28, 28, 2, 2 }, cards.Select(x => x.GetComponentInChildren<ActionCardVisual>().Card.CardID));
        foreach (var card in cards)
        {
            Click(card.transform);
            // A second between clicks gives each card time to be handled before the next one.
            EngineHost.RunSeconds(1);
        }
        Click(m.cardCollectVC.CloseCollectButton);
        Assert.True(back.isEnabled);
        Assert.Equal(new Vector3(20, 10, 0), hand.transform.position);
        Assert.Equal(sent, GameSparksServer.Requests.Count);
        // After collection the forge's stored booster type is -1.
        Assert.Equal(-1, LocalGameData.BlacksmithData.ForgeList[0].BoosterType);
        Assert.Empty(EngineHost.Exceptions);
    }

    CaravanManager OpenCaravan()
    {
        At(1);
        // The caravan slots draw on these hero IDs; the tests expect 27, 29, 30, 31 and 999 among
        // the results.
        HeroBuilders.Player(0, 27, 29, 30, 31, 999);
        var caravan = HeroBuilders.Caravan();
        // The first hand position the caravan test expects is this point.
        caravan.transform.position = new Vector3(0, 1, 0);
        Kit.Get<UIButton>(Kit.Make<TutorialCaravanHandler>(), "btnBack").isEnabled = false;
        EngineHost.RunFrames(2);
        return caravan;
    }

    /// <summary>
    /// Reads each slot's sprite name: the hero sprite of a HeroCardVisual child if there is one,
    /// otherwise the first UISprite in the slot.
    /// </summary>
    static string[] Shown(CaravanManager caravan) => caravan.view.HeroesSlot.Select(s => s.GetComponentInChildren<HeroCardVisual>() is { } v
        ? Kit.Get<UISprite>(v, "heroSprite").spriteName : s.GetComponentInChildren<UISprite>().spriteName).ToArray();

    [Fact]
    public void CaravanPointsAtEachSlotAndHireThenUnlocksBack()
    {
        var caravan = OpenCaravan();
        var slots = caravan.view.HeroesSlot;
        var back = Kit.Get<UIButton>(Object.FindObjectOfType<TutorialCaravanHandler>(), "btnBack");
        Assert.Equal(new[] { "hero27", "baus1", "hero29" }, Shown(caravan));
        Assert.Equal(new Vector3(0, 1, 0), hand.transform.position);
        // Only the first slot starts enabled; the hand moves to each slot in turn as the previous
        // one is done.
        Assert.Equal(new[] { true, false, false }, slots.Select(x => x.isEnabled));

        Click(slots[0]);
        EngineHost.RunFrames(1);
        Assert.Equal(new Vector3(100, 2, 0), hand.transform.position);
        Click(caravan.view.BtnHire);
        Answer();
        EngineHost.RunSeconds(1);
        // After the first hire and a second, the hand x is expected at 0.08 and only the middle
        // slot is enabled.
        Assert.Equal(0.08f, hand.transform.position.x);
        Assert.Equal(new[] { false, true, false }, slots.Select(x => x.isEnabled));

        Click(slots[1]);
        Answer();
        Assert.Equal(slots[2].transform.position, hand.transform.position);
        EngineHost.RunSeconds(3);
        Click(slots[2]);
        EngineHost.RunFrames(1);
        Click(caravan.view.BtnHire);
        Answer();
        // Right after the last hire the back button is still locked; it unlocks only after another
        // second.
        Assert.False(back.isEnabled);
        EngineHost.RunSeconds(1);

        Assert.True(back.isEnabled);
        Assert.Equal(back.transform.position * 2 + new Vector3(20, 10, 0), hand.transform.position);
        Assert.Equal(new[] { false, false, false }, slots.Select(x => x.isEnabled));
        // The last three stored heroes are expected to be 27, 999 and 29, in slot order.
        Assert.Equal(new long[] { 27, 999, 29 }, Doc("heroes").GetGSDataList("allHeroes").TakeLast(3).Select(x => x.GetLong("heroID").Value));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FirstPlaySlotsComeFromTheChosenCaravan()
    {
        var caravan = OpenCaravan();
        // Choosing caravan 1 refills the slots; the next frame should show hero30, hero30 and
        // hero31, each as a hero card.
        Object.FindObjectOfType<TutorialCaravanHandler>().ChooseCaravan(1);
        EngineHost.RunFrames(1);
        Assert.Equal(new[] { "hero30", "hero30", "hero31" }, Shown(caravan));
        Assert.Equal(3, caravan.GetComponentsInChildren<HeroCardVisual>().Length);
    }

    [Fact]
    public void TavernPointsAtASurfaceAndTheSwapUnlocksBack()
    {
        At(14);
        HeroBuilders.Player();
        var tavern = HeroBuilders.Tavern();
        var back = Kit.Get<UIButton>(tavern, "btnBack");
        back.isEnabled = false;
        // The handler is given the tavern's own back button, disabled above so the swap can be
        // seen unlocking it.
        Kit.Make<TutorialTavernHandler>().Set("btnBack", back);
        tavern.Surfaces[0].transform.position = new Vector3(5, 0, 0);
        EngineHost.RunFrames(1);
        Assert.True(hand.activeSelf);
        Assert.Equal(new Vector3(5, 0, 0), hand.transform.position);

        Click(Kit.Get<UIGrid>(tavern, "heroesGrid").GetComponentInChildren<HeroCard>());
        // Moving a hero from the grid onto the first surface completes the swap and hides the
        // hand.
        Click(tavern.Surfaces[0].GetComponentInChildren<HeroCard>());
        Assert.False(hand.activeSelf);
        Click(back);
        // Back is expected to route through the level loader with MainScreen as its target.
        Assert.Equal("MainScreen", SceneLoader.levelLoaderScene);
        Assert.Empty(EngineHost.Exceptions);
    }
}
