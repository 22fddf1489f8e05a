/*
 * Checks matchmaking in the Gameplay scene built by MatchBuilders. The tests cover a fight with no
 * human opponent ending with the AI seated, the AI prefab being chosen by the player's stars, and
 * heroes spawning at their board slots. They also cover cancel and connection failure, the
 * tutorial match, and the arena buttons. Most tests advance EngineHost by frames, or by seconds
 * measured against timeToFindOponent, and then read the TableController found in the scene. Arena
 * registers a Gameplay scene that holds only a MatchMakingHandler, for the button tests.
 */
using System.Linq;
using com.zaltelio.standards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MatchMakingTests : GameTest
{
    /// <summary>
    /// The table is looked up again on each read, so it reflects whatever the scene holds at that
    /// moment.
    /// </summary>
    static TableController Table => Object.FindObjectOfType<TableController>();

    [Fact]
    public void FightWithNoHumanOpponentSeatsTheAI()
    {
        var mm = MatchBuilders.Matchmaking();
        // After one frame the red faction icon shows and fight is still disabled; two more frames
        // enable it.
        EngineHost.RunFrames(1);
        Assert.Equal("faction_red", Kit.Get<UISprite>(mm, "factionIcon").spriteName);
        Assert.False(mm.fightButton.isEnabled);
        EngineHost.RunFrames(2);
        Assert.True(mm.fightButton.isEnabled);

        // The click plays the search sound and opens the popup. Within three frames the popup
        // shows one of matchmaking_1 to matchmaking_8 and the table is in ranked mode.
        Click(mm.fightButton);
        Assert.Contains(mm.lookingForMatchSFX, Kit.Get<AudioSource>(SoundManager.Instance, "sfxSource").PlayedClips);
        Assert.True(mm.popup.gameObject.activeSelf);
        EngineHost.RunFrames(3);
        Assert.Matches("^matchmaking_[1-8]$", mm.popup.GetBodyText());
        Assert.Equal(GameMode.RANKED, Table.gameMode);

        // Up to one second before timeToFindOponent, the room stays open with no second player.
        // Half a second past that time, the room closes and the Easy Bot is found.
        EngineHost.RunSeconds(mm.timeToFindOponent - 1);
        Assert.Null(Table.T2Player);
        Assert.True(PhotonNetwork.room.IsOpen);
        EngineHost.RunSeconds(1.5f);
        Assert.False(PhotonNetwork.room.IsOpen);
        Assert.Equal("matchmaking_found", mm.popup.GetBodyText());
        Assert.Equal("Easy Bot", Kit.Get<UILabel>(mm, "playerName").text);
        // Only the middle of the three rank badges shows, and it reads 5 for the 14 stars set in
        // Matchmaking.
        var badges = Kit.Get<GameObject[]>(mm, "rankings");
        Assert.Equal(new[] { false, true, false }, badges.Select(b => b.activeSelf));
        Assert.Equal("5", badges[1].GetComponent<UILabel>().text);

        // 2.6 seconds later the matchmaking panel has closed.
        EngineHost.RunSeconds(2.6f);
        Assert.False(mm.matchmakingPanel.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// The cases mark the thresholds: 27 stars still gets Easy, 28 to 123 get Medium, and 124 gets
    /// Hard.
    /// </summary>
    [Theory]
    [InlineData(27, "IA_Player_Easy")]
    [InlineData(28, "IA_Player_Medium")]
    [InlineData(123, "IA_Player_Medium")]
    [InlineData(124, "IA_Player_Hard")]
    public void TheAIFollowsThePlayersRanking(int stars, string prefab)
    {
        var mm = MatchBuilders.Matchmaking();
        MatchBuilders.SetRanking(stars);
        mm.StartIA();
        Assert.Equal(prefab + "(Clone)", Object.FindObjectOfType<IAModel>().name);
    }

    [Fact]
    public void PlayersAreSeatedAndTheirHeroesSpawnAtTheirSlots()
    {
        var mm = MatchBuilders.Matchmaking();
        MatchBuilders.Board();
        MatchBuilders.Fight(mm);
        // One second past the search time, the AI is seated as T2.
        EngineHost.RunSeconds(mm.timeToFindOponent + 1);
        GuildPlayer human = Table.T1Player, ai = Table.T2Player;
        // The human side takes its name, faction, ID and ranking from the loaded server data. The
        // AI uses its prefab's name, the green faction, a fixed user ID and PhotonID 2.
        Assert.Equal(("Aria", Faction.RED, "5f1c0a2b3d4e5f6a7b8c9d01", 5), (human.playerName, human.faction, human.UserID, human.rankingValue));
        Assert.Equal(("Easy Bot", Faction.GREEN, "IA Player", 5, 2), (ai.playerName, ai.faction, ai.UserID, ai.rankingValue, ai.PhotonID));
        Assert.True(Table.IAOpponent);

        // SetHeroes renames the players to master and slave and spawns their heroes; 0.3 seconds
        // is enough for them to reach their slots.
        human.SetHeroes();
        ai.SetHeroes();
        EngineHost.RunSeconds(0.3f);
        Assert.Equal(("Master Player", true, "Slave Player", false), (human.name, human.isMaster, ai.name, ai.isMaster));
        var heroes = Object.FindObjectsOfType<HeroModel>();
        Assert.All(heroes, h => Assert.Equal(h.slot.transform.position, h.transform.position));
        // Each expected entry is side and slot, hero ID, level and life label. Life is 100 plus 10
        // per level, e.g. the AI's level-3 heroes 5 to 7 show 130, built on the HP of 100 set in
        // the builder.
        Assert.Equal(new[]
        {
            "AI0:5 L3 130", "AI1:6 L3 130", "AI2:7 L3 130", "P0:1 L2 120", "P1:2 L1 110",
            "P2:3 L0 100", "P3:4 L0 100", "P4:5 L0 100", "P5:6 L0 100",
        }, heroes.Select(h => $"{(h.slot.isHuman ? "P" : "AI")}{h.SlotID}:{h.heroID} L{h.Level} {Kit.Get<UILabel>(h.slot, "lifeLabel").text}").OrderBy(s => s));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CancelClearsTheTableAndStopsTheAIUntilTheNextFight()
    {
        var mm = MatchBuilders.Matchmaking();
        MatchBuilders.Fight(mm);
        // The popup's positive button cancels the search. After a frame, the table, the players
        // and the room are gone, and no AI appears even after the search time has passed.
        Click(Kit.Get<UIButton>(mm.popup, "posBtn"));
        EngineHost.RunFrames(1);
        Assert.Null(Table.T1Player);
        Assert.Empty(Object.FindObjectsOfType<GuildPlayer>());
        Assert.Null(PhotonNetwork.room);
        EngineHost.RunSeconds(mm.timeToFindOponent + 1);
        Assert.Null(Object.FindObjectOfType<IAModel>());

        // A new fight then searches and finds an opponent as normal.
        Click(mm.fightButton);
        EngineHost.RunSeconds(mm.timeToFindOponent + 1);
        Assert.Equal("matchmaking_found", mm.popup.GetBodyText());
        Assert.Empty(EngineHost.Exceptions);

        // A client-timeout disconnect followed by the popup's button returns to MainScreen.
        mm.OnFailedToConnectToPhoton(DisconnectCause.DisconnectByClientTimeout);
        Click(Kit.Get<UIButton>(mm.popup, "posBtn"));
        EngineHost.RunFrames(1);
        Assert.Equal("MainScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TutorialMatchKeepsItsRoomAndStartsTheTutorialAI()
    {
        // A tutorial room is created before the scene is built. With isTutorialMatch set,
        // StartTutorialIA seats the Tutorial Bot in training mode.
        PhotonNetwork.ConnectUsingSettings("1.BATL");
        EngineHost.RunFrames(1);
        PhotonNetwork.CreateRoom("tutorial");
        EngineHost.RunFrames(1);
        var mm = MatchBuilders.Matchmaking();
        mm.isTutorialMatch = true;
        EngineHost.RunFrames(2);
        mm.StartTutorialIA();
        EngineHost.RunFrames(3);
        Assert.Equal(GameMode.TRAINING, Table.gameMode);
        Assert.Equal(("Aria", "Tutorial Bot"), (Table.T1Player.playerName, Table.T2Player.playerName));
    }

    /// <summary>
    /// The edit buttons leave for their scene and keep the way back to the arena; Back goes through
    /// Loading and clears that flag.
    /// </summary>
    [Theory]
    [InlineData("btnEditCard", "DeckScreen", true)]
    [InlineData("btnEditTeam", "Tavern", true)]
    [InlineData("btnBack", "Loading", false)]
    public void ButtonsLeaveTheArena(string button, string scene, bool arena)
    {
        var handler = Arena();
        Click(Kit.Get<UIButton>(handler, button));
        EngineHost.RunFrames(1);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(arena, Singleton<SceneHandler>.Instance.CanReturnToArena);
    }

    [Fact]
    public void FirstPlayLocksTheArena()
    {
        // On first play, all three buttons are disabled and Escape leaves the scene at Gameplay.
        LocalGameData.GeneralData.FirstPlay = true;
        var handler = Arena();
        Assert.All(new[] { "btnEditCard", "btnEditTeam", "btnBack" }, b => Assert.False(Kit.Get<UIButton>(handler, b).isEnabled));
        EngineHost.PressKey(KeyCode.Escape);
        EngineHost.RunFrames(2);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
    }

    static MatchMakingHandler Arena()
    {
        MatchMakingHandler handler = null;
        // The handler is captured while the scene builds and is returned after two frames of
        // running.
        EngineHost.RegisterScene("Gameplay", () => handler = Kit.Make<MatchMakingHandler>());
        SceneManager.LoadScene("Gameplay");
        EngineHost.RunFrames(2);
        return handler;
    }
}
