/*
 * Tests the local data models, which the client fills from the sections of the server document.
 * LoadAll refreshes each model, then reads the deck and ranking through a REQUEST_PLAYER_DATA
 * event, and calls Answer once so every reply is handled before the checks. Tests edit the
 * document with Doc beforehand to set up a case. The currency test also follows the requests each
 * change sends and the OnChangeMoney events it raises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Game.Backend.DataModels;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class DataModelTests : GameTest
{
    /// <summary>
    /// Hero prefabs 1 to 10 get their matching ids, so hero ids read from the document can be
    /// matched to HeroStats.
    /// </summary>
    public DataModelTests()
    {
        foreach (int id in Enumerable.Range(1, 10))
        {
            Kit.Prefab<HeroStats>("Heroes/Hero" + id).heroID = id;
        }
    }

    /// <summary>
    /// The attribute key is spelled "adress" here; the reply's ScriptData goes to the given
    /// callback once Answer runs.
    /// </summary>
    static void Read(string address, Action<GSData> fromGSData)
    {
        new LogEventRequest().SetEventKey("REQUEST_PLAYER_DATA").SetEventAttribute("adress", address).Send(x => fromGSData(x.ScriptData));
    }

    static void Ranking(GSData data)
    {
        // RankingData.FromGSData is not public, so it is called by reflection on the shared
        // instance with the key "data".
        typeof(RankingData).GetMethod("FromGSData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(LocalGameData.RankingData, new object[] { "data", data });
    }

    static void LoadAll()
    {
        LocalGameData.MetaData.Refresh();
        LocalGameData.CurrencyData.Refresh();
        LocalGameData.GeneralData.Refresh();
        LocalGameData.HeroData.Refresh();
        LocalGameData.CaravanData.Refresh();
        LocalGameData.BlacksmithData.Refresh();
        LocalGameData.AchievementsData.Refresh();
        LocalGameData.VirtualGoodsData.Refresh();
        Read("deck", x => LocalGameData.DeckData.FromGSData("data", x));
        Read("ranking", x => Ranking(x));
        Answer();
        Assert.Empty(EngineHost.Exceptions);
    }

    static DateTime Utc(int hour)
    {
        // A fixed date, so the times parsed from the document can be compared to exact values.
        return new DateTime(2024, 5, 1, hour, 0, 0, DateTimeKind.Utc);
    }

    [Fact]
    public void ModelsRefreshFromTheirSections()
    {
        // Gold is changed on the server before loading, so 777 shows that the currency model took
        // its values from the document.
        Doc("balance").BaseData["gold"] = 777;
        LoadAll();

        var money = LocalGameData.CurrencyData;
        Assert.Equal((777, 120, 300, 12), (money.Gold, money.Diamond, money.HeroExp, money.PlayerExp));
        var general = LocalGameData.GeneralData;
        Assert.Equal((false, 2, Utc(8), "useHero3"), (general.FirstPlay, general.RewardsWin, general.RewardsTime, general.Missions[1].Type));
        Assert.Equal((2, 0, 1), (general.Missions[1].Parameter, general.Missions[0].Diamond, general.RewardsResources[6].PlayerExp));
        var deck = LocalGameData.DeckData;
        Assert.Equal(("Vanguard", 12, 7), (deck.CurrentDeck.name, deck.TotalCardsList.Length, deck.BrokenAmounts[1].nBroken));
        var heroes = LocalGameData.HeroData;
        Assert.Equal((Faction.RED, 7, 2), (heroes.ChosenFaction, heroes.AllHeroes[6].HeroStats.heroID, heroes.GetCurrentLevel(1)));
        var caravan = LocalGameData.CaravanData;
        Assert.Equal((Utc(6), true, 10), (caravan.CaravanTime, caravan.CanUseVideo, caravan.caravanSlots[2].HeroStats.heroID));
        var forges = LocalGameData.BlacksmithData;
        Assert.Equal((3, 4, false), (forges.ForgeCount, forges.ForgeList.Length, forges.ForgeList[2].IsUnlocked));
        Assert.Equal(Utc(13), forges.ForgeList[1].FinishJobTime);
        var ranking = LocalGameData.RankingData;
        Assert.Equal((14, true, 9, 17), (ranking.Stars, ranking.WinCheck, ranking.MatchesWon, ranking.PlayerBattles));
        var meta = LocalGameData.MetaData;
        Assert.Equal((12, 8f, TimeSpan.FromHours(4), TimeSpan.FromDays(1)), (meta.GameVersion, meta.ForgeRushPricePerHour, meta.CaravanRefreshInterval, meta.BattleRewardsRefreshInterval));
        Assert.Equal((2, 50, 48, 1, "1.2"), (meta.BreakCardsMetadata[1].Reward.Diamond, meta.ForgeBoostersMetadata[3].Price.Diamond, meta.CardLevels[10].CardAmount, meta.HeroLevels[8].PlayerExp, meta.GameNewsMetadata.Version));
        var first = LocalGameData.AchievementsData.Achievements[0];
        Assert.Equal(("Battle I", false, 20, 300), (first.AchievementName, first.HasEarned, first.MaxProgress, first.Gold));
        Assert.Equal(6, LocalGameData.VirtualGoodsData.DiamondPacks.Length);

        // A pushed achievement message marks only "win2" as earned once Answer(3) has run.
        GameSparksServer.PushAchievementEarned("win2");
        Answer(3);
        Assert.True(LocalGameData.AchievementsData.Achievements.Single(x => x.ShortCode == "win2").HasEarned);
    }

    [Fact]
    public void CurrencyMovesGoThroughServerAndRaiseChangeMoney()
    {
        var money = LocalGameData.CurrencyData;
        var raised = new List<(int, int, int, int, int)>();
        money.OnChangeMoney += (g, d, h, level, exp) => raised.Add((g, d, h, level, exp));
        money.RemoveDiamond(20);
        money.AddGold(100);
        // A negative amount turns into the opposite request with its absolute value.
        // AddDiamond(-5) sends DEBIT_CURRENCY 5 and RemoveGold(-50) sends GIVE_CURRENCY 50.
        money.AddDiamond(-5);
        money.RemoveGold(-50);
        money.AddHeroExp(10);
        Answer();

        Assert.Equal(new[] { "DEBIT_CURRENCY diamond 20", "GIVE_CURRENCY gold 100", "DEBIT_CURRENCY diamond 5", "GIVE_CURRENCY gold 50", "GIVE_CURRENCY heroExp 10" },
            GameSparksServer.Requests.Select(r => r.EventKey + " " + string.Join(" ", r.Attributes.Select(a => a.Key + " " + a.Value))));
        Assert.All(GameSparksServer.Requests, r => Assert.True(r.Durable));
        // 2500 + 100 + 50 = 2650 gold, 120 - 20 - 5 = 95 diamonds and 300 + 10 = 310 hero
        // experience. One OnChangeMoney event is raised per request, and the fourth value stays at
        // player level 3 for 12 experience.
        Assert.Equal("{\"gold\":2650,\"diamond\":95,\"heroExp\":310,\"playerExp\":12}", Doc("balance").JSON);
        Assert.Equal(((2500, 100, 300, 3, 12), (2650, 95, 310, 3, 12), 5), (raised[0], raised[4], raised.Count));

        // Debiting more diamonds than the player holds is refused by the server. No event is
        // raised, diamonds stay at 95 and an INSUFFICIENT_FUNDS error is logged.
        money.RemoveDiamond(1000);
        Answer();
        Assert.Equal((5, 95), (raised.Count, money.Diamond));
        Assert.Contains(EngineHost.Logs, x => x.Contains("[ERROR]") && x.Contains("INSUFFICIENT_FUNDS"));
    }

    [Fact]
    public void PlayerLevelAndBonusFollowExperience()
    {
        var money = LocalGameData.CurrencyData;
        money.FromGSData("b", GSData.Parse("{\"b\":{\"gold\":0,\"diamond\":0,\"playerExp\":49}}"));

        // With 49 player experience the level is 10 and the bonus 45, while GetCalculatedBonus(30)
        // gives 43.
        Assert.Equal((10, 45, 43), (money.PlayerLevel, money.PlayerBonus, money.GetCalculatedBonus(30)));
    }

    [Fact]
    public void DeckQueriesAndAverageLevel()
    {
        var deck = LocalGameData.DeckData;
        // Before the deck is loaded, a card level reads 0.
        Assert.Equal(0, deck.GetCurrentLevel(1));
        deck.FromGSData("deck", GameSparksServer.Document);

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, deck.DeckCards(0).Select(x => x.CardID));
        Assert.Equal(new[] { 6, 7 }, deck.CardsIndexesById(2));
        Assert.Empty(deck.CardsIndexesById(9));
        Assert.Equal((2, 0, 1, 0), (deck.GetCurrentCardsAmount(1), deck.GetCurrentCardsAmount(2), deck.GetCurrentLevel(1), deck.GetCurrentLevel(3)));
        // Card 1 is left out of indexes 1 and 7 in deck 1, so those two are missing from the list.
        Assert.Equal(new[] { 0, 2, 3, 4, 5, 6, 8, 9, 10, 11 }, deck.AllIndexesNotInDeck(1));
        // Deck 0 averages 7/6 at four decimals, deck 1 averages 1.5, and selectedDeck 2 gives 0.
        Assert.Equal(7f / 6f, deck.GetCurrentDeckAverageLevel(), 4);
        Doc("deck").BaseData["selectedDeck"] = 1;
        deck.FromGSData("deck", GameSparksServer.Document);
        Assert.Equal(1.5f, deck.GetCurrentDeckAverageLevel());
        Doc("deck").BaseData["selectedDeck"] = 2;
        deck.FromGSData("deck", GameSparksServer.Document);
        Assert.Equal(0f, deck.GetCurrentDeckAverageLevel());
    }

    [Fact]
    public void TeamAverageLevelSkipsEmptySlots()
    {
        var heroes = LocalGameData.HeroData;
        Assert.Equal(0, heroes.GetCurrentHeroTeamAverageLevel());
        // Index -1 marks an empty slot; the three filled slots average to level 1, and the empty
        // ones are not counted.
        Doc("heroes").BaseData["selectedIndexes"] = new List<object> { 0, -1, 1, -1, -1, 2 };
        heroes.Refresh();
        Answer();

        Assert.Equal(1, heroes.GetCurrentHeroTeamAverageLevel());
    }

    [Theory]
    [InlineData(0, 0, 5, 100)]
    [InlineData(5, 1, 5, 250)]
    [InlineData(20, -1, 0, 0)]
    public void CardRankFromBrokenCount(int broken, int rank, int needed, int gold)
    {
        LocalGameData.MetaData.Refresh();
        Answer();
        Doc("deck").BaseData["brokenAmounts"] = new List<object> { new Dictionary<string, object> { ["cardID"] = 4, ["nBroken"] = broken } };
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
        // A card with no entry in brokenAmounts (card 3) is at rank 0, needing 5 and paying 100
        // gold. Card 4 with 5 broken is at rank 1, paying 250. With 20 broken, reading Rank
        // throws.
        var card = new CardData(broken == 0 ? 3 : 4);

        if (rank < 0)
        {
            Assert.Throws<InvalidOperationException>(() => card.Rank);
            return;
        }
        Assert.Equal((rank, needed, gold), (card.Rank, card.AmountNeeded, card.Reward.Gold));
    }

    [Theory]
    [InlineData(3, 1)]
    [InlineData(4, 2)]
    [InlineData(254, 50)]
    [InlineData(255, 50)]
    public void RankingFromStars(int stars, int ranking)
    {
        // The ranking rises with stars (3 stars give 1, 4 give 2) and stops at 50, reached by 254
        // stars as well as 255.
        Ranking(GSData.Parse("{\"data\":{\"stars\":" + stars + ",\"lastWin\":false,\"matchesWon\":0}}"));

        Assert.Equal(ranking, LocalGameData.RankingData.Ranking);
    }

    [Fact]
    public void CaravanRemainingTimeCountsFromRefresh()
    {
        Doc("caravan").BaseData["refreshedTime"] = DateTime.UtcNow.AddMinutes(-60).ToString("o");
        LoadAll();

        // Refreshed 60 minutes ago on a 4-hour interval leaves 180 minutes. The check rounds to
        // whole minutes so the seconds the test takes don't count.
        Assert.Equal(3 * 60.0, LocalGameData.CaravanData.RemainingTime.TotalMinutes, 0);
    }

    [Fact]
    public void StorePacksByExactTag()
    {
        var goods = GameSparksServer.Document.GetGSDataList("virtualGoods");
        // Tag matching is exact: "DiamondPacks" in another case drops goods 0 from the diamond
        // packs, leaving diamonds_2 to diamonds_6. All 11 goods are still listed.
        goods[0].BaseData["tags"] = "DiamondPacks";
        goods[6].BaseData["tags"] = "diamondpacks,combopacks";
        // Goods 7 loses its product id and gold cost, which show as "" and 0 on the first combo
        // pack.
        goods[7].BaseData.Remove("googlePlayProductId");
        goods[7].GetGSData("currencyCosts").BaseData.Remove("gold");
        LocalGameData.VirtualGoodsData.Refresh();
        Answer();

        var store = LocalGameData.VirtualGoodsData;
        Assert.Equal(Enumerable.Range(2, 5).Select(i => "diamonds_" + i), store.DiamondPacks.Select(x => x.ProductId));
        Assert.Equal(new[] { "", "combo_3", "combo_4", "combo_5" }, store.ComboPacks.Select(x => x.ProductId));
        Assert.Equal((11, 200, 0, 120), (store.VirtualGoods.Length, store.DiamondPacks[0].Diamond, store.ComboPacks[0].Gold, store.ComboPacks[0].Diamond));
    }

    [Fact]
    public void OptionalKeysKeepWhatWasThere()
    {
        LoadAll();
        // Chunk(2) pairs each section with a key, e.g. "balance" with "heroExp". Removing them
        // before the second LoadAll shows that a missing key keeps the value from the first load.
        foreach (var key in "balance heroExp balance playerExp blacksmith forgeCount deck levels heroes levels general missions ranking playerBattles".Split(' ').Chunk(2))
        {
            Doc(key[0]).BaseData.Remove(key[1]);
        }
        Doc("properties").GetGSData("GENERAL_METADATA").BaseData.Remove("news");
        LoadAll();

        Assert.Equal((300, 12), (LocalGameData.CurrencyData.HeroExp, LocalGameData.CurrencyData.PlayerExp));
        Assert.Equal(3, LocalGameData.BlacksmithData.ForgeCount);
        Assert.Equal((1, 2), (LocalGameData.DeckData.GetCurrentLevel(1), LocalGameData.HeroData.GetCurrentLevel(1)));
        Assert.Equal(3, LocalGameData.GeneralData.Missions.Length);
        Assert.Equal(17, LocalGameData.RankingData.PlayerBattles);
        Assert.Equal("1.2", LocalGameData.MetaData.GameNewsMetadata.Version);
    }
}
