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

    TutorialController tutorial;
    readonly GameObject hand;
    TutorialMainScreenHandler main;
    UIButton[] buildings;

    public TutorialTests()
    {
        LocalGameData.GeneralData.FirstPlay = true;
        Kit.Prefab<PopupModal>("PopupModals/ShowTutorialPopup");
        EngineHost.Build(() =>
        {
            var manager = Kit.Make<TutorialManager>();
            tutorial = manager.controller = Kit.Fill(manager.gameObject.AddComponent<TutorialController>());
        });
        hand = Kit.Get<GameObject>(tutorial, "hand");
        hand.SetActive(false);
        EngineHost.RegisterScene("MainScreen", () =>
        {
            Kit.Make<UIRoot>();
            Kit.Make<SoundManager>();
            var manager = Kit.Make<MainScreenManager>();
            var model = Kit.Make<MainScreenModel>("Model", manager.gameObject).Set("sceneNames", Scenes)
                .Set("gameSparksConnection", Kit.Make<GameSparksConnectionHandler>("FB", manager.gameObject));
            buildings = Scenes.Select((x, i) => Kit.Make<UIButton>(x)).ToArray();
            for (int i = 0; i < buildings.Length; i++)
            {
                buildings[i].transform.position = new Vector3(10 * i, 0, 0);
                Kit.Make<UILabel>("Name", buildings[i].gameObject);
            }
            var view = Kit.Make<MainScreenViewController>("View").Set("sceneBtns", buildings).Set("millSpeed", new[] { 30f });
            view.Set("configController", Kit.Make<ConfigViewController>("Config").Set("languages", new[] { "" }));
            manager.Set("_model", model).Set("_view", view);
            main = Kit.Make<TutorialMainScreenHandler>("Tutorial").Set("sceneBtns", buildings)
                .Set("buildings", buildings.Select(x => x.gameObject.AddComponent<UIWidget>()).ToArray());
            foreach (var part in new[] { "overlay", "loginPanel", "gameServicesPanel" })
            {
                Part(part).SetActive(false);
            }
        });
    }

    static GameObject[] Gos(int n) => Enumerable.Range(0, n).Select(i => new GameObject("part" + i)).ToArray();

    static T[] Parts<T>(int n) where T : Component => Gos(n).Select(g => g.AddComponent<T>()).ToArray();

    static GameObject Prefab<T>(string path) where T : Component
    {
        var prefab = Kit.Prefab<T>(path).gameObject;
        prefab.AddComponent<UIWidget>();
        return prefab;
    }

    static BlacksmithManager Blacksmith()
    {
        LocalGameData.MetaData.Refresh();
        LocalGameData.BlacksmithData.FromGSData("blacksmith", GameSparksServer.Document);
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
        Answer();
        Kit.Prefab<UIWidget>("PopupModals/ShowLoadingPopup");
        foreach (int id in new[] { 2, 28 })
        {
            Kit.Prefab<CardModel>("Cards/Card" + id).CardID = id;
        }
        var visual = Prefab<ActionCardVisual>("CardVisual").GetComponent<ActionCardVisual>().Set("rankSprites", Parts<UISprite>(3));
        BlacksmithManager m = null;
        EngineHost.RegisterScene("Blacksmith", () =>
        {
            Kit.Make<UIRoot>();
            Kit.Make<SoundManager>();
            var view = Kit.Make<BlacksmithView>().Set("forgePrefab", Prefab<ForgeObj>("Forge")).Set("forgeAnims", Gos(4))
                .Set("smithAlerts", Gos(4)).Set("smithLocks", Gos(4)).Set("smithTimeLabels", Parts<UILabel>(4));
            var boosters = Parts<UIButton>(4);
            boosters[1].transform.position = new Vector3(3, 0, 0);
            var booster = Kit.Make<CardBoosterViewController>().Set("boosterTypesButtons", boosters)
                .Set("boosterTypePrices", Parts<UILabel>(2)).Set("boosterDetailsPrices", Parts<UILabel>(2));
            var cards = Enumerable.Range(0, 5).Select(i =>
            {
                var go = Kit.Make<UIButton>("collect", Kit.Make<UIWidget>().gameObject).gameObject;
                go.AddComponent<Animator>();
                go.AddComponent<UISprite>();
                go.AddComponent<BoxCollider>();
                Kit.Make<ActionCard>("card", go).Set("cardVisual", visual).gameObject.AddComponent<BoxCollider>();
                return go;
            }).ToArray();
            var collect = Kit.Make<CardCollectViewController>().Set("collectCards", cards).Set("collectParticles", Gos(4))
                .Set("cardPacks", Gos(2)).Set("cardsGlows", Parts<UISprite>(5)).Set("glowColors", new Color[4])
                .Set("cardSounds", Enumerable.Range(0, 4).Select(i => AudioClip.Create("s" + i)).ToArray());
            collect.CloseCollectButton.gameObject.SetActive(false);
            m = Kit.Make<BlacksmithManager>().Set("_model", Kit.Make<BlacksmithModel>()).Set("_view", view)
                .Set("_controller", Kit.Make<BlacksmithController>().Set("smithButtons", Parts<UIButton>(4)))
                .Set("_cardBoosterVC", booster).Set("_cardCollectVC", collect);
            Kit.Make<TutorialBlacksmithHandler>();
        });
        Open("Blacksmith");
        return m;
    }

    GameObject Part(string field) => Kit.Get<GameObject>(main, field);

    void At(int step)
    {
        tutorial.Set("currentTutorialPart", 1).Set("currentStep", step);
    }

    static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        EngineHost.RunFrames(2);
    }

    bool[] Unlocked => buildings.Select(x => x.isEnabled).ToArray();

    [Fact]
    public void FirstVisitPlaysIntroThenPointsAtCaravan()
    {
        Open("MainScreen");
        Assert.False(hand.activeSelf);
        Assert.Null(Modals.Instance.currentPopupModal);

        EngineHost.RunSeconds(5);
        Assert.True(Part("overlay").activeSelf);
        Assert.False(MainScreenViewController.canShowIntro);
        Assert.Equal(new[] { false, false, false, false }, Unlocked);
        var popup = Modals.Instance.currentPopupModal;
        Assert.Equal("TutorialPart_B1", popup.GetBodyText());

        Click(Kit.Get<UIButton>(popup, "posBtn"));
        Assert.Equal(1, tutorial.CurrentTutorialPart);
        Assert.True(hand.activeSelf);
        Assert.Equal(new Vector3(120, 0, 0), hand.transform.position);
        Assert.Equal(new[] { false, true, false, false }, Unlocked);
        Click(buildings[0]);
        Click(buildings[1]);
        EngineHost.RunFrames(1);
        Assert.Equal("Caravan", SceneManager.GetActiveScene().name);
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
        Assert.Equal(-Kit.Get<UIScrollView>(main, "mainSV").panel.height - 300, Kit.Get<UIWidget>(main, "dummyWidget").transform.localPosition.y);
        Assert.Equal(new Vector3(140, 0, 0), hand.transform.position);
        Assert.Equal(new[] { false, false, true, false }, Unlocked);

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
        var forge = m.controller.ForgeObjList[0];
        int sent = GameSparksServer.Requests.Count;
        var back = Kit.Get<UIButton>(Object.FindObjectOfType<TutorialBlacksmithHandler>(), "btnBack");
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
        Assert.Equal(forge.FinishNowButton.transform.position * 2 + new Vector3(180, 60, 0), hand.transform.position);
        Click(forge.FinishNowButton);
        Assert.False(hand.activeSelf);
        Assert.True(m.cardCollectVC.IsCollectOpen);
        Assert.False(forge.ForgeButton.isEnabled || forge.UpgradeButton.isEnabled || forge.FinishNowButton.isEnabled);

        EngineHost.RunSeconds(3);
        var cards = Kit.Get<GameObject[]>(m.cardCollectVC, "collectCards");
        Assert.Equal(new[] { 28, 28, 28, 2, 2 }, cards.Select(x => x.GetComponentInChildren<ActionCardVisual>().Card.CardID));
        foreach (var card in cards)
        {
            Click(card.transform);
            EngineHost.RunSeconds(1);
        }
        Click(m.cardCollectVC.CloseCollectButton);
        Assert.True(back.isEnabled);
        Assert.Equal(new Vector3(20, 10, 0), hand.transform.position);
        Assert.Equal(sent, GameSparksServer.Requests.Count);
        Assert.Equal(-1, LocalGameData.BlacksmithData.ForgeList[0].BoosterType);
        Assert.Empty(EngineHost.Exceptions);
    }
}
