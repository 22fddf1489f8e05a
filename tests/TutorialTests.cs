using System.Linq;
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
}
