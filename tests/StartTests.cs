/*
 * Drives start-up from the Loading scene. Boot loads Loading, whose LevelLoader connects the
 * services, fetches each player-data section into LocalGameData and then opens MainScreen. Other
 * tests change the server document or a flag first and check which scene is reached. Watch sets up
 * a connected MainScreen with a ConnectionWatcher to test what happens when the Photon connection
 * drops. The constructor resets the static scene and intro flags and registers the scenes each
 * test relies on.
 */
using System.Linq;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    public StartTests()
    {
        // These statics outlive a test, so they are cleared before each one.
        SceneLoader.levelLoaderScene = null;
        MainScreenViewController.canShowIntro = false;
        // Ten hero prefabs get ids 1 to 10, the ids the loaded hero data refers to.
        for (int id = 1; id <= 10; id++)
        {
            Kit.Prefab<HeroStats>("Heroes/Hero" + id).heroID = id;
        }
        EngineHost.RegisterScene("Loading", () => Kit.Make<LevelLoader>());
        // MainScreen and Tavern only create a named marker, so tests can tell which scene is
        // active without running real screens.
        foreach (string scene in new[] { "MainScreen", "Tavern" })
        {
            EngineHost.RegisterScene(scene, () => new GameObject(scene + "Marker"));
        }
    }

    static string Active
    {
        get { return SceneManager.GetActiveScene().name; }
    }

    static void Boot()
    {
        SceneManager.LoadScene("Loading");
        // Six frames are enough for the loader to finish every section and switch to MainScreen
        // when nothing is missing.
        EngineHost.RunFrames(6);
    }

    [Fact]
    public void StartLoadsEverySectionThenOpensMainScreen()
    {
        Boot();
        Assert.Empty(EngineHost.Exceptions);
        Assert.Equal("MainScreen", Active);
        Assert.NotNull(GameObject.Find("MainScreenMarker"));
        // All four services must be ready before the main screen opens.
        Assert.True(PhotonNetwork.connected && FB.IsInitialized && GS.Authenticated && Heyzap.HZIncentivizedAd.IsAvailable());
        Assert.Equal("5f1c0a2b3d4e5f6a7b8c9d01", LocalGameData.GeneralData.UserID);
        Assert.Equal("Aria", LocalGameData.PersonalData.PlayerName);
        Assert.Equal(12, LocalGameData.MetaData.GameVersion);
        Assert.Equal(2, LocalGameData.GeneralData.RewardsWin);
        Assert.Equal(2500, LocalGameData.CurrencyData.Gold);
        Assert.Equal("Vanguard", LocalGameData.DeckData.CurrentDeck.name);
        // Each section of the server document ends up in its own LocalGameData slot; one assertion
        // per section shows none was skipped.
        Assert.Equal(7, LocalGameData.HeroData.AllHeroes.Length);
        Assert.Equal(8, LocalGameData.CaravanData.caravanSlots[0].HeroID);
        Assert.Equal(3, LocalGameData.BlacksmithData.ForgeCount);
        Assert.Equal(14, LocalGameData.RankingData.Stars);
        Assert.Equal(7, LocalGameData.AchievementsData.Achievements.Length);
        Assert.Equal(5, LocalGameData.VirtualGoodsData.ComboPacks.Length);
    }

    [Fact]
    public void StartWaitsForAMissingSection()
    {
        // With the ranking section gone, the loader is still in Loading after the same six frames
        // instead of moving on with partial data.
        GameSparksServer.Document.BaseData.Remove("ranking");
        Boot();
        Assert.Equal("Loading", Active);
    }

    [Fact]
    public void TestTutorialOptionStartsAFirstPlayOnce()
    {
        // The flag is consumed: the boot turns it into a first play and clears it, so it takes
        // effect once.
        LocalSaveData.TutorialData.IsTestTutorialActive = true;
        Boot();
        Assert.True(LocalGameData.GeneralData.FirstPlay);
        Assert.False(LocalSaveData.TutorialData.IsTestTutorialActive);
    }

    [Fact]
    public void SceneChangesGoThroughLoading()
    {
        Boot();
        SceneHandler.Instance.CanReturnToArena = true;
        // SceneLoader.Load passes through Loading: one frame later Loading is active, and four
        // more reach Tavern.
        SceneLoader.Load("Tavern");
        EngineHost.RunFrames(1);
        Assert.Equal("Loading", Active);
        EngineHost.RunFrames(4);
        Assert.Equal("Tavern", Active);
        // Loading Loading directly returns to MainScreen.
        SceneLoader.Load("Loading");
        EngineHost.RunFrames(5);
        Assert.Equal("MainScreen", Active);
        Assert.True(SceneHandler.Instance.CanReturnToArena);
        // Across both trips through Loading, authentication and the general-data request are sent
        // once each. Later passes reuse the loaded data, and CanReturnToArena survives them.
        Assert.Single(GameSparksServer.Requests, x => x.Kind == "DeviceAuthenticationRequest");
        Assert.Single(GameSparksServer.Requests, x => x.EventKey == "REQUEST_PLAYER_DATA" && (string)x.Attributes["adress"] == "general");
        Assert.Empty(EngineHost.Exceptions);
    }

    static void Watch()
    {
        // Loading is replaced by a bare marker, so going there starts no LevelLoader. The watcher
        // is added only after MainScreen is active and the connection is up.
        EngineHost.RegisterScene("Loading", () => new GameObject("LoadingMarker"));
        PhotonNetwork.ConnectUsingSettings("1");
        SceneManager.LoadScene("MainScreen");
        EngineHost.RunFrames(1);
        Kit.Make<ConnectionWatcher>();
        EngineHost.RunFrames(1);
    }

    [Fact]
    public void LosingPhotonGoesToLoading()
    {
        Watch();
        // After a drop, the watcher switches to Loading, records MainScreen as the scene to return
        // to, and allows the intro again.
        PhotonNetwork.SimulateDisconnect();
        EngineHost.RunFrames(2);
        Assert.Equal("Loading", Active);
        Assert.Equal("MainScreen", SceneLoader.levelLoaderScene);
        Assert.True(MainScreenViewController.canShowIntro);
    }

    [Fact]
    public void LosingPhotonWithTheStoreOpenStays()
    {
        Watch();
        // While an object with StoreModal exists, a drop does not leave MainScreen.
        new GameObject("Store").AddComponent<StoreModal>();
        PhotonNetwork.SimulateDisconnect();
        EngineHost.RunFrames(2);
        Assert.Equal("MainScreen", Active);
    }

    [Fact]
    public void LosingPhotonOnFirstPlayDropsTheTutorial()
    {
        Watch();
        LocalGameData.GeneralData.FirstPlay = true;
        SceneLoader.levelLoaderScene = "GameplayTutorial";
        var tutorial = TutorialManager.Instance;
        PhotonNetwork.SimulateDisconnect();
        EngineHost.RunFrames(2);
        // This uses the engine's overloaded == operator, under which a destroyed object compares
        // equal to null, so it checks that the tutorial was destroyed. Assert.Null would only
        // check for a null reference.
        Assert.True(tutorial == null);
        Assert.Equal("Loading", Active);
        // On a first play the return scene stays the tutorial and the intro stays off.
        Assert.Equal("GameplayTutorial", SceneLoader.levelLoaderScene);
        Assert.False(MainScreenViewController.canShowIntro);
    }

    [Fact]
    public void SceneOpenedOfflineGoesToLoading()
    {
        EngineHost.RegisterScene("Loading", () => new GameObject("LoadingMarker"));
        // The watcher is created in MainScreen without any connection having been made, so it
        // sends the player to Loading within three frames.
        EngineHost.RegisterScene("MainScreen", () => Kit.Make<ConnectionWatcher>());
        SceneManager.LoadScene("MainScreen");
        EngineHost.RunFrames(3);
        Assert.Equal("Loading", Active);
    }
}
