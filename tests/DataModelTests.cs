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
    public DataModelTests()
    {
        foreach (int id in Enumerable.Range(1, 10))
        {
            Kit.Prefab<HeroStats>("Heroes/Hero" + id).heroID = id;
        }
    }

    static void Read(string address, Action<GSData> fromGSData)
    {
        new LogEventRequest().SetEventKey("REQUEST_PLAYER_DATA").SetEventAttribute("adress", address).Send(x => fromGSData(x.ScriptData));
    }

    static void Ranking(GSData data, string key = "data")
    {
        typeof(RankingData).GetMethod("FromGSData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(LocalGameData.RankingData, new object[] { key, data });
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
        return new DateTime(2024, 5, 1, hour, 0, 0, DateTimeKind.Utc);
    }

    [Fact]
    public void ModelsRefreshFromTheirSections()
    {
        Doc("balance").BaseData["gold"] = 777;
        LoadAll();

        var money = LocalGameData.CurrencyData;
        Assert.Equal((777, 120, 300, 12), (money.Gold, money.Diamond, money.HeroExp, money.PlayerExp));
        var general = LocalGameData.GeneralData;
        Assert.Equal((false, 2, Utc(8)), (general.FirstPlay, general.RewardsWin, general.RewardsTime));
        Assert.Equal(new[] { "battle3", "useHero3", "battle5faction" }, general.Missions.Select(x => x.Type));
        Assert.Equal((2, 50, 10), (general.Missions[1].Parameter, general.Missions[1].Gold, general.Missions[1].HeroExp));
        Assert.Equal((150, 20, 1), (general.RewardsResources[4].Gold, general.RewardsResources[4].HeroExp, general.RewardsResources[6].PlayerExp));
        var deck = LocalGameData.DeckData;
        Assert.Equal(("Vanguard", 12, 7), (deck.CurrentDeck.name, deck.TotalCardsList.Length, deck.BrokenAmounts[1].nBroken));
        var heroes = LocalGameData.HeroData;
        Assert.Equal((Faction.RED, 7, 2), (heroes.ChosenFaction, heroes.AllHeroes[6].HeroStats.heroID, heroes.GetCurrentLevel(1)));
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, heroes.SelectedIndexes);
        var caravan = LocalGameData.CaravanData;
        Assert.Equal((Utc(6), new DateTime(2024, 4, 30, 20, 0, 0), true), (caravan.CaravanTime, caravan.VideoCooldown, caravan.CanUseVideo));
        Assert.Equal(new[] { 8, 9, 10 }, caravan.caravanSlots.Select(x => x.HeroStats.heroID));
        var forges = LocalGameData.BlacksmithData;
        Assert.Equal((3, 4, 2, true, false), (forges.ForgeCount, forges.ForgeList.Length, forges.ForgeList[1].BoosterType, forges.ForgeList[1].IsUnlocked, forges.ForgeList[2].IsUnlocked));
        Assert.Equal(Utc(13), forges.ForgeList[1].FinishJobTime);
        var ranking = LocalGameData.RankingData;
        Assert.Equal((14, true, 9, 17), (ranking.Stars, ranking.WinCheck, ranking.MatchesWon, ranking.PlayerBattles));
        var meta = LocalGameData.MetaData;
        Assert.Equal((12, 10f, 8f, TimeSpan.FromHours(4), TimeSpan.FromDays(1)), (meta.GameVersion, meta.CaravanRushPricePerHour, meta.ForgeRushPricePerHour, meta.CaravanRefreshInterval, meta.BattleRewardsRefreshInterval));
        Assert.Equal((10, 250, 2), (meta.BreakCardsMetadata[1].AmountNeeded, meta.BreakCardsMetadata[1].Reward.Gold, meta.BreakCardsMetadata[1].Reward.Diamond));
        Assert.Equal((TimeSpan.FromHours(8), 50), (meta.ForgeBoostersMetadata[3].Interval, meta.ForgeBoostersMetadata[3].Price.Diamond));
        Assert.Equal((11, 60, 48), (meta.CardLevels.Length, meta.CardLevels[10].Diamond, meta.CardLevels[10].CardAmount));
        Assert.Equal((1600, 1, 0), (meta.HeroLevels[8].HeroExp, meta.HeroLevels[8].PlayerExp, meta.HeroLevels[9].PlayerExp));
        Assert.Equal(new[] { 1, 2, 4, 8 }, meta.CardAmountDivider);
        Assert.Equal(("1.2", 2), (meta.GameNewsMetadata.Version, meta.GameNewsMetadata.Descriptions.Length));
        var achievements = LocalGameData.AchievementsData.Achievements;
        Assert.Equal(("Battle I", "battle1", false, 20, 300, 30), (achievements[0].AchievementName, achievements[0].ShortCode, achievements[0].HasEarned, achievements[0].MaxProgress, achievements[0].Gold, achievements[0].HeroExp));
        Assert.Equal(11, LocalGameData.VirtualGoodsData.VirtualGoods.Length);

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
        money.AddGold(100);
        money.RemoveDiamond(20);
        money.AddDiamond(-5);
        money.RemoveGold(-50);
        money.AddHeroExp(10);
        Answer();

        Assert.Equal(new[] { "GIVE_CURRENCY gold 100", "DEBIT_CURRENCY diamond 20", "DEBIT_CURRENCY diamond 5", "GIVE_CURRENCY gold 50", "GIVE_CURRENCY heroExp 10" },
            GameSparksServer.Requests.Select(r => r.EventKey + " " + string.Join(" ", r.Attributes.Select(a => a.Key + " " + a.Value))));
        Assert.All(GameSparksServer.Requests, r => Assert.True(r.Durable));
        Assert.Equal((2650L, 95L, 310L), (Doc("balance").GetLong("gold"), Doc("balance").GetLong("diamond"), Doc("balance").GetLong("heroExp")));
        Assert.Equal(5, raised.Count);
        Assert.Equal((2650, 95, 310, 3, 12), raised[4]);

        money.RemoveDiamond(1000);
        Answer();
        Assert.Equal(5, raised.Count);
        Assert.Equal(95, money.Diamond);
        Assert.Contains(EngineHost.Logs, x => x.Contains("[ERROR]") && x.Contains("INSUFFICIENT_FUNDS"));
    }

    [Theory]
    [InlineData(0, 100, 1, 0, 100)]
    [InlineData(4, 100, 1, 0, 100)]
    [InlineData(5, 100, 2, 5, 105)]
    [InlineData(12, 100, 3, 10, 110)]
    [InlineData(12, 7, 3, 10, 7)]
    [InlineData(49, 30, 10, 45, 43)]
    public void PlayerLevelAndBonusFollowExperience(int exp, int value, int level, int bonus, int withBonus)
    {
        var money = LocalGameData.CurrencyData;
        money.FromGSData("b", GSData.Parse("{\"b\":{\"gold\":0,\"diamond\":0,\"playerExp\":" + exp + "}}"));

        Assert.Equal((level, bonus, withBonus), (money.PlayerLevel, money.PlayerBonus, money.GetCalculatedBonus(value)));
    }

    [Theory]
    [InlineData(1, "0 1 2 3 4 5", 2, 1)]
    [InlineData(2, "6 7", 0, 0)]
    [InlineData(9, "", 0, 0)]
    public void CardQueriesById(int cardId, string indexes, int aboveFour, int level)
    {
        var deck = LocalGameData.DeckData;
        deck.FromGSData("deck", GameSparksServer.Document);

        Assert.Equal(indexes, string.Join(" ", deck.CardsIndexesById(cardId)));
        Assert.Equal((aboveFour, level), (deck.GetCurrentCardsAmount(cardId), deck.GetCurrentLevel(cardId)));
    }

    [Fact]
    public void DeckQueriesAndAverageLevel()
    {
        var deck = LocalGameData.DeckData;
        Assert.Equal(0, deck.GetCurrentLevel(1));
        deck.FromGSData("deck", GameSparksServer.Document);

        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, deck.DeckCards(0).Select(x => x.CardID));
        Assert.Equal(new[] { 0, 2, 3, 4, 5, 6, 8, 9, 10, 11 }, deck.AllIndexesNotInDeck(1));
        Assert.Equal(7f / 6f, deck.GetCurrentDeckAverageLevel(), 4);
        Doc("deck").BaseData["selectedDeck"] = 1;
        deck.FromGSData("deck", GameSparksServer.Document);
        Assert.Equal(1.5f, deck.GetCurrentDeckAverageLevel());
    }

    [Theory]
    [InlineData(0, 0, 5, 100)]
    [InlineData(4, 0, 1, 100)]
    [InlineData(5, 1, 5, 250)]
    [InlineData(7, 1, 3, 250)]
    [InlineData(19, 2, 1, 500)]
    [InlineData(20, -1, 0, 0)]
    public void CardRankFromBrokenCount(int broken, int rank, int needed, int gold)
    {
        LocalGameData.MetaData.Refresh();
        Answer();
        Doc("deck").BaseData["brokenAmounts"] = new List<object> { new Dictionary<string, object> { ["cardID"] = 4, ["nBroken"] = broken } };
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
        var card = new CardData(broken == 0 ? 3 : 4);

        if (rank < 0)
        {
            Assert.Throws<InvalidOperationException>(() => card.Rank);
            return;
        }
        Assert.Equal((rank, needed, gold), (card.Rank, card.AmountNeeded, card.Reward.Gold));
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(3, 1)]
    [InlineData(4, 2)]
    [InlineData(14, 5)]
    [InlineData(27, 9)]
    [InlineData(28, 10)]
    [InlineData(254, 50)]
    [InlineData(255, 0)]
    public void RankingFromStars(int stars, int ranking)
    {
        Ranking(GSData.Parse("{\"r\":{\"stars\":" + stars + ",\"lastWin\":false,\"matchesWon\":0}}"), "r");

        Assert.Equal(ranking, LocalGameData.RankingData.Ranking);
    }

    [Theory]
    [InlineData(60, 3)]
    [InlineData(300, -1)]
    public void CaravanRemainingTimeCountsFromRefresh(int minutesAgo, int hoursLeft)
    {
        Doc("caravan").BaseData["refreshedTime"] = DateTime.UtcNow.AddMinutes(-minutesAgo).ToString("o");
        LoadAll();

        Assert.Equal(hoursLeft * 60.0, LocalGameData.CaravanData.RemainingTime.TotalMinutes, 0);
    }

    [Fact]
    public void StorePacksByExactTag()
    {
        var goods = GameSparksServer.Document.GetGSDataList("virtualGoods");
        var extra = GSData.Parse("{\"l\":[{\"tags\":\"DiamondPacks\",\"currencyCosts\":{\"diamond\":1}},{\"tags\":\"diamondpacks,combopacks\",\"currencyCosts\":{}},{\"googlePlayProductId\":\"x\",\"currencyCosts\":{\"gold\":3}}]}");
        GameSparksServer.Document.BaseData["virtualGoods"] = goods.Select(x => (object)x.BaseData).Concat(extra.GetGSDataList("l").Select(x => (object)x.BaseData)).ToList();
        LocalGameData.VirtualGoodsData.Refresh();
        Answer();

        var store = LocalGameData.VirtualGoodsData;
        Assert.Equal(14, store.VirtualGoods.Length);
        Assert.Equal(("", 0, 1), (store.VirtualGoods[11].ProductId, store.VirtualGoods[11].Gold, store.VirtualGoods[11].Diamond));
        Assert.Equal(("x", "", 3), (store.VirtualGoods[13].ProductId, store.VirtualGoods[13].Tag, store.VirtualGoods[13].Gold));
        Assert.Equal(new[] { "diamonds_1", "diamonds_2", "diamonds_3", "diamonds_4", "diamonds_5", "diamonds_6" }, store.DiamondPacks.Select(x => x.ProductId));
        Assert.Equal(80, store.DiamondPacks[0].Diamond);
        Assert.Equal(("combo_5", 60000, 1500), (store.ComboPacks[4].ProductId, store.ComboPacks[4].Gold, store.ComboPacks[4].Diamond));
        Assert.Equal(5, store.ComboPacks.Length);
    }

    [Fact]
    public void OptionalKeysKeepWhatWasThere()
    {
        LoadAll();
        Doc("balance").BaseData.Remove("heroExp");
        Doc("balance").BaseData.Remove("playerExp");
        Doc("blacksmith").BaseData.Remove("forgeCount");
        Doc("deck").BaseData.Remove("levels");
        Doc("heroes").BaseData.Remove("levels");
        Doc("general").BaseData.Remove("missions");
        Doc("ranking").BaseData.Remove("playerBattles");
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
