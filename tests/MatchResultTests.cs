/*
 * Checks the end-of-match screen. The constructor builds the matchmaking scene, then a result
 * screen tied to it with ten coin transforms, a timeout label and one ad button, and starts the
 * platform and ads. Tests call StartVictory, StartDefeat, StartDraw, StartTimeout or CloseMatch.
 * They then read the coin label, the server's gold, the music clip and the MATCH_RESULT events
 * tracked. Gold starts at 2500, so a payout of 22 shows as 2522 on the server.
 */
using System.Linq;
using com.zaltelio.standards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MatchResultTests : GameTest
{
    readonly SimpleMatchMaker mm;
    VictoryShowdown result;

    public MatchResultTests()
    {
        // xUnit creates a new instance for each test, so each test gets its own matchmaking and
        // result screen.
        mm = MatchBuilders.Matchmaking();
        EngineHost.Build(() =>
        {
            Kit.Make<UIRoot>();
            result = Kit.Make<VictoryShowdown>();
            result.matchmaking = mm;
            result.timeoutLabel = Kit.Make<UILabel>("timeout", result.gameObject).gameObject;
            result.Set("coins", Enumerable.Range(0, 10).Select(i => Kit.Make<UIWidget>("coin" + i, result.gameObject).transform).ToArray());
            result.Set("adButtons", new[] { Kit.Make<UISprite>("ad", result.gameObject).gameObject });
        });
        Kit.Prefab<UIWidget>("PopupModals/ShowLoadingPopup");
        GamePlatform.Init("");
        AdsController.Init();
        EngineHost.RunFrames(1);
    }

    static int ServerGold => Doc("balance").GetInt("gold").Value;

    string CoinLabel => Kit.Get<UILabel[]>(result, "labelsCoin")[0].text;

    /// <summary>
    /// Compares the music source's current clip with the SoundManager member of the given name.
    /// </summary>
    static bool Plays(string clip) => Kit.Get<AudioSource>(SoundManager.Instance, "musicSource").clip == Kit.Get<AudioClip>(SoundManager.Instance, clip);

    /// <summary>
    /// Keeps only the match-result events, in the order they were tracked.
    /// </summary>
    static string[] Tracked => FirebaseAnalytics.Events.Select(e => e.name).Where(n => n.StartsWith("MATCH_RESULT")).ToArray();

    [Fact]
    public void VictoryPaysTheBonusAndTheAdDoublesIt()
    {
        // The opponent-left warning replaces the prematch view, and the victory hides it again.
        result.OpponentLeft();
        Assert.True(result.opponentLeftWarning.activeSelf);
        Assert.False(result.prematch.activeSelf);

        result.StartVictory();
        Assert.True(result.victory.activeSelf);
        Assert.False(result.opponentLeftWarning.activeSelf);
        Assert.True(Plays("soundVictory"));
        Assert.Equal(new[] { "MATCH_RESULT_VICTORY" }, Tracked);
        // 1.6 seconds later the label and the server agree: 22 coins, and gold 2500 + 22 = 2522;
        // the ad button pulses.
        EngineHost.RunSeconds(1.6f);
        Assert.Equal(("22", 2522), (CoinLabel, ServerGold));
        var ad = Kit.Get<GameObject[]>(result, "adButtons")[0];
        Assert.Equal(UITweener.Style.PingPong, ad.GetComponent<TweenWidth>().style);

        // Watching the ad hides its button and pays the 22 again: the label shows 44 and the
        // server holds 2544.
        result.WatchAd();
        EngineHost.RunSeconds(1.7f);
        Assert.False(ad.activeSelf);
        Assert.Equal(("44", 2544), (CoinLabel, ServerGold));
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// matchesWon 9 reports only the first-win achievement, 10 adds win10, and 50 adds win50. The
    /// score reported equals the stored win count.
    /// </summary>
    [Theory]
    [InlineData(9, 1)]
    [InlineData(10, 2)]
    [InlineData(50, 3)]
    public void WinAchievementsFollowTheWins(int won, int achievements)
    {
        MatchBuilders.SetRanking(14, won);
        result.StartVictory();
        var wins = new[] { BatlURL.achievement_winFirst, BatlURL.achievement_win10, BatlURL.achievement_win50 };
        Assert.Equal(wins.Take(achievements), Social.ReportedAchievements.Select(a => a.id));
        Assert.Equal(won, Social.ReportedScores.Single().score);
    }

    [Fact]
    public void DefeatPaysTen()
    {
        result.StartDefeat();
        // A defeat pays 11: the label shows 11 and the server holds 2511.
        EngineHost.RunSeconds(1.6f);
        Assert.True(result.defeat.activeSelf);
        Assert.Equal(("11", 2511), (CoinLabel, ServerGold));
        Assert.True(Plays("soundDefeat"));
        Assert.Equal(new[] { "MATCH_RESULT_DEFEAT" }, Tracked);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DrawAndTimeoutAreTrackedByTheMasterClient(bool inRoom)
    {
        // Draw and timeout events are tracked only after Fight has joined a room; without a room,
        // no events are tracked.
        if (inRoom)
        {
            MatchBuilders.Fight(mm);
        }
        result.StartDraw();
        result.StartTimeout();
        Assert.True(result.draw.activeSelf);
        Assert.Equal(inRoom ? new[] { "MATCH_RESULT_DRAW", "MATCH_RESULT_TIMEOUT" } : new string[0], Tracked);
        // The timeout label hides within 1.3 seconds.
        EngineHost.RunSeconds(1.3f);
        Assert.False(result.timeoutLabel.activeSelf);
    }

    [Fact]
    public void ClosingReturnsToMatchmakingAndReloadsOnceFaded()
    {
        MatchBuilders.Fight(mm);
        bool closed = false;
        // The callback runs inside CloseMatch. The players are gone one frame later, and the
        // Gameplay scene is loaded again between 0.8 and 1.2 seconds.
        result.onGameClosed = () => closed = true;
        result.StartDefeat();
        result.CloseMatch();
        Assert.True(closed);
        Assert.False(result.defeat.activeSelf);
        EngineHost.RunFrames(1);
        Assert.Empty(Object.FindObjectsOfType<GuildPlayer>());
        EngineHost.RunSeconds(0.8f);
        Assert.NotEqual("Gameplay", SceneManager.GetActiveScene().name);
        EngineHost.RunSeconds(0.4f);
        Assert.Equal("Gameplay", SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }
}
