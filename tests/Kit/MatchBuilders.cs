/*
 * Builds the matchmaking part of the Gameplay scene for tests. It sets up the hero, guild-player
 * and AI prefabs and loads the player's heroes, balance, ID, name and ranking from the server
 * document into LocalGameData. It then creates the matchmaking screen and its table inside
 * EngineHost.Build. SetRanking rewrites the ranking entry of that same document and reloads it, so
 * a test can call it after Matchmaking to change the stars that later steps read. Fight and Board
 * are meant to follow Matchmaking: Fight presses the fight button between frame runs, and Board
 * adds the hero view prefab and twelve board slots.
 */
using System.Linq;
using System.Reflection;
using Game.Backend.DataModels;
using GameSparks.Core;
using UnityEngine;

/// <summary>The Gameplay scene's matchmaking part, the prefabs it loads, the player's data.</summary>
public static class MatchBuilders
{
    /// <summary>The matchmaking screen, its table, state machine and search, the prefabs, the player as loaded.</summary>
    public static SimpleMatchMaker Matchmaking()
    {
        // Hero prefabs 1 to 7 each get their own ID and a base HP of 100; IDs 5 to 7 are the ones
        // the AI teams below use.
        for (int i = 1; i <= 7; i++)
        {
            var stats = Kit.Prefab<HeroStats>("Heroes/Hero" + i);
            stats.heroID = i;
            stats.HP = 100;
        }
        var doc = GameSparksServer.Document;
        LocalGameData.HeroData.FromGSData("heroes", doc);
        LocalGameData.CurrencyData.FromGSData("balance", doc);
        LocalGameData.GeneralData.SetUserID(doc.GetString("userId"));
        LocalGameData.PersonalData.PlayerName = doc.GetString("displayName");
        // Sets 14 stars and the default 9 wins; a test that needs another ranking calls SetRanking
        // again after this.
        SetRanking(14);
        Kit.Prefab<GuildPlayer>("GuildPlayer").heroList = new Hero[0];
        // Each AI level prefab gets a GuildPlayer and a PhotonView added, a name such as "Easy
        // Bot", the green faction, and heroes 5, 6 and 7 at level 3.
        foreach (var level in new[] { "Easy", "Medium", "Hard", "Tutorial" })
        {
            var ai = Kit.Prefab<IAModel>("IA_Player_" + level);
            ai.gameObject.AddComponent<GuildPlayer>().heroList = new Hero[0];
            ai.gameObject.AddComponent<PhotonView>();
            ai.playerName = new[] { level + " Bot" };
            ai.configuration = new[] { new IAConfiguration { faction = Faction.GREEN } };
            ai.heroTeam.AddRange(new[] { 5, 6, 7 }.Select(id => new Hero { HeroID = id }));
            ai.IAHeroLevel = 3;
        }
        SimpleMatchMaker mm = null;
        // The screen's objects are made inside Build; mm is captured from the lambda and returned
        // once Build has run it.
        EngineHost.Build(() =>
        {
            Kit.Make<SoundManager>();
            Kit.Make<MatchFSM>();
            Kit.Make<RankedMatchMaking>();
            mm = Kit.Make<SimpleMatchMaker>();
            mm.popup = Kit.Make<PopupModal>();
            mm.controller = mm.tableController = Kit.Make<TableController>();
            mm.Set("rankings", Enumerable.Range(0, 3).Select(i => Kit.Make<UILabel>("rank" + i).gameObject).ToArray());
            EventDelegate.Set(mm.fightButton.onClick, mm.JoinRoom);
        });
        return mm;
    }

    /// <summary>
    /// Writes stars and wins straight into the server document's ranking data, then invokes
    /// RankingData's non-public FromGSData through reflection so LocalGameData reads the new
    /// values.
    /// </summary>
    public static void SetRanking(int stars, int matchesWon = 9)
    {
        var ranking = GameSparksServer.Document.GetGSData("ranking").BaseData;
        ranking["stars"] = stars;
        ranking["matchesWon"] = matchesWon;
        typeof(RankingData).GetMethod("FromGSData", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(LocalGameData.RankingData, new object[] { "ranking", GameSparksServer.Document });
    }

    /// <summary>Connects, clicks fight and runs until the room is joined.</summary>
    public static void Fight(SimpleMatchMaker mm)
    {
        // The fight button is enabled three frames after Matchmaking, so the click waits for that;
        // three more frames follow for the join.
        EngineHost.RunFrames(3);
        mm.fightButton.SendMessage("OnClick");
        EngineHost.RunFrames(3);
    }

    /// <summary>The board's six hero slots a side, and the hero view prefab.</summary>
    public static void Board()
    {
        var view = Kit.Prefab<HeroModel>("HeroView");
        Kit.Fill(view.gameObject.AddComponent<HeroController>());
        // true builds the human row at y 0 and false the AI row at y 5; slot i sits at x i, so
        // every slot has its own position for the spawn test to compare against.
        foreach (var side in new[] { true, false })
        {
            for (int i = 0; i < 6; i++)
            {
                var slot = Kit.Make<HeroSlot>();
                slot.isHuman = side;
                slot.slotID = i;
                slot.transform.position = new Vector3(i, side ? 0 : 5, 0);
            }
        }
    }
}
