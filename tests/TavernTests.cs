/*
 * Tests the tavern screen, where the team, the owned heroes, faction choice, hero purchases and
 * upgrades are handled. Open writes hero 7's level into the server heroes document, builds the
 * player and the tavern, and keeps the hero description panel for later checks. Grid, Card and
 * OnSurface locate hero cards either in the grid of heroes off the team or on the six team
 * surfaces. Confirm clicks a panel button and accepts the popup that follows. Results are read
 * back from Doc, so they show what was saved rather than only what the screen shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static HeroBuilders;

public class TavernTests : GameTest
{
    TavernController tavern;
    HeroDescriptionHandler panel;

    // Hero 7 is owned and not in the team.
    void Open(long level7 = 0)
    {
        // The first entry of the levels list becomes hero 7. A stored level of 0 is shown as
        // "Level 1".
        var levels = Doc("heroes").GetGSDataList("levels")[0].BaseData;
        levels["heroID"] = 7L;
        levels["level"] = level7;
        Player();
        tavern = Tavern();
        panel = Kit.Get<HeroDescriptionHandler>(tavern, "heroDescription");
        // One frame lets the tavern fill its grid and surfaces before tests look for cards.
        EngineHost.RunFrames(1);
    }

    HeroCard[] Grid() => Kit.Get<UIGrid>(tavern, "heroesGrid").GetComponentsInChildren<HeroCard>();

    /// <summary>
    /// Single throws if no card, or more than one card, shows the hero.
    /// </summary>
    HeroCard Card(int heroID) => Grid().Single(x => x.CurrentHeroStats.heroID == heroID);

    /// <summary>
    /// Returns null for a team place that has no card.
    /// </summary>
    HeroCard OnSurface(int i) => tavern.Surfaces[i].GetComponentInChildren<HeroCard>();

    void Confirm(string button)
    {
        Click(Kit.Get<UIButton>(panel, button));
        Click(PopupButton("posBtn"));
        Answer(4);
    }

    [Fact]
    public void TeamSwapAndFactionAreSavedOnLeaving()
    {
        Open();
        int swaps = 0;
        tavern.onHeroesSwap += () => swaps++;
        // The team starts as heroes 1 to 6 and the grid holds 7 to 10. Hero 9 is not owned, so its
        // card shows a diamond price.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, tavern.Surfaces.Select((x, i) => OnSurface(i).CurrentHeroStats.heroID));
        Assert.Equal(new[] { 7, 8, 9, 10 }, Grid().Select(x => x.CurrentHeroStats.heroID));
        Assert.True(Kit.Get<GameObject>(Card(9).HeroCardVisual, "diamondPriceGo").activeSelf);

        // Picking a grid card and then a team card swaps them and raises onHeroesSwap exactly
        // once.
        Click(Card(7));
        Click(OnSurface(2));
        EngineHost.RunFrames(1);
        Assert.Equal(7, OnSurface(2).CurrentHeroStats.heroID);
        Assert.Equal(1, swaps);

        Click(Kit.Get<UIButton[]>(tavern, "factionButtons")[(int)Faction.BLUE]);
        Click(Kit.Get<UIButton>(tavern, "btnBack"));
        Answer();

        // Saved indexes are zero-based hero positions: heroes 1 to 6 are 0 to 5. Hero 7 at index 6
        // has replaced hero 3 at index 2. The team and faction reach the document only after
        // leaving through btnBack and answering the popup.
        Assert.Equal(new long[] { 0, 1, 6, 3, 4, 5 }, Doc("heroes").GetLongList("selectedIndexes"));
        Assert.Equal("BLUE", Doc("heroes").GetString("chosenFaction"));
        Assert.Equal("MainScreen", SceneLoader.levelLoaderScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void AnEmptyTeamPlaceIsFilledAndSavedOnLeaving()
    {
        // The value -1 marks an empty team place. It is written as ints here and read back as
        // longs.
        Doc("heroes").BaseData["selectedIndexes"] = new[] { 0, 1, -1, 3, 4, 5 };
        Open();
        int swaps = 0;
        tavern.onHeroesSwap += () => swaps++;
        Assert.Null(OnSurface(2));

        Click(Card(7));
        // An empty place has no card, so the click goes to the surface's own transform.
        Click(tavern.Surfaces[2].transform);
        EngineHost.RunFrames(1);
        Assert.Equal((7, 1), (OnSurface(2).CurrentHeroStats.heroID, swaps));
        Click(Kit.Get<UIButton>(tavern, "btnBack"));
        Answer();
        Assert.Equal(new long[] { 0, 1, 6, 3, 4, 5 }, Doc("heroes").GetLongList("selectedIndexes"));
    }

    [Fact]
    public void TheCaravansChestIsNotOfferedAsAHero()
    {
        // The hero with id 999 has a prefab like any other hero but never appears in the grid.
        Kit.Prefab<HeroStats>("Heroes/Hero999").heroID = 999;
        Open();
        Assert.Equal(new[] { 7, 8, 9, 10 }, Grid().Select(x => x.CurrentHeroStats.heroID));
    }

    [Fact]
    public void FactionPopupShowsEachFactionsTextsColourAndIcons()
    {
        Open();
        var popup = Kit.Get<FactionDescriptionHandler>(tavern, "factionDescription");
        // For a faction named BLUE, the expected values are "FactionBlue", "factionSkill_" plus
        // its number, a title red channel equal to that number, "faction_blue", "icon_blue" and
        // the analytics event "SELECTED_FACTION_BLUE".
        foreach (Faction f in System.Enum.GetValues(typeof(Faction)))
        {
            Click(Kit.Get<UIButton[]>(tavern, "factionButtons")[(int)f]);
            string name = f.ToString().ToLower();
            var shown = new object[] { Text(popup, "title"), Text(popup, "body"), Kit.Get<UILabel>(popup, "title").color.r,
                Kit.Get<UISprite[]>(popup, "flags")[0].spriteName, Kit.Get<UISprite[]>(popup, "icons")[0].spriteName, FirebaseAnalytics.Events.Last().name };
            Assert.Equal(new object[] { "Faction" + char.ToUpper(name[0]) + name.Substring(1), "factionSkill_" + (int)f, (float)f,
                "faction_" + name, "icon_" + name, "SELECTED_FACTION_" + f }, shown);
        }
    }

    [Theory]
    [InlineData(Rarity.Common, 100)]
    [InlineData(Rarity.Rare, 250)]
    [InlineData(Rarity.UltraRare, 500)]
    [InlineData(Rarity.Legendary, 2000)]
    public void HeroNotOwnedIsBoughtForDiamondsByRarity(Rarity rarity, int price)
    {
        Doc("balance").BaseData["diamond"] = 5000L;
        com.zaltelio.standards.GamePlatform.Init("");
        Open();
        // Entry 8 of the cached heroes is the one Card(8) shows, so its rarity sets the price on
        // the panel.
        CachedResources.GetCachedHeroes()[8].rarity = rarity;
        Faction? bought = null;
        // The original handler is wrapped, not replaced, so the purchase still goes through while
        // the faction passed to it is recorded.
        var tavernHandler = panel.OnConfirmPurchase;
        panel.OnConfirmPurchase = x => { bought = x; tavernHandler(x); };
        Click(Card(8));
        Assert.Equal(price.ToString(), Text(panel, "price"));
        Confirm("buyButton");

        // The price leaves the balance: for Rare, 5000 - 250 = 4750.
        Assert.Equal(5000 - price, Doc("balance").GetLong("diamond"));
        Assert.Equal((8L, "YOUR_LEADERBOARD_ID"), Social.ReportedScores.Single());
        Assert.Equal(Faction.GREEN, bought);
        // Once bought, hero 8's card stops showing a diamond price.
        Assert.False(Kit.Get<GameObject>(Card(8).HeroCardVisual, "diamondPriceGo").activeSelf);
    }

    [Theory]
    [InlineData(7, 50, true, "107")]
    [InlineData(8, 50, true, "8")]
    [InlineData(18, 50, true, "18")]
    [InlineData(28, 50, true, "28")]
    [InlineData(2, 49, false, "102")]
    [InlineData(29, 50, false, null)]
    public void UpgradeNeedsHeroExpAndIsPaidInDiamondsFromLevels8_18And28(int level, int heroExp, bool enabled, string price)
    {
        // Each level costs 100 gold more than the level, or as many diamonds as the level.
        Doc("properties").GetGSData("GENERAL_METADATA").BaseData["heroLevels"] = Enumerable.Range(0, 30)
            .Select(i => (object)new Dictionary<string, object> { ["gold"] = 100L + i, ["diamond"] = (long)i, ["heroExp"] = 50L }).ToList();
        // Fifty hero experience meets every level's requirement, and 49 falls one short.
        Doc("balance").BaseData["heroExp"] = (long)heroExp;
        Open(level);
        Click(Card(7));
        var upgrade = Kit.Get<UIButton>(panel, "upgradeButton");

        Assert.Equal("Level " + (level + 1), Text(panel, "levelLabel"));
        // Level 29 is the last of the 30 entries, so there is no upgrade button at all.
        Assert.Equal(price != null, upgrade.gameObject.activeSelf);
        if (price == null)
        {
            return;
        }
        Assert.Equal(enabled, upgrade.isEnabled);
        // Level 7 costs 100 + 7 = 107 gold. Levels 8, 18 and 28 are paid in diamonds and show the
        // level itself. Level 2 shows 102 gold but stays disabled because 49 experience is not
        // enough.
        Assert.Equal(price, Text(panel, "upgradeLabel"));
        if (enabled)
        {
            Confirm("upgradeButton");
            Assert.Equal(level + 1, Doc("heroes").GetGSDataList("levels")[0].GetLong("level"));
            // The saved level goes up by one and the card label moves two above the stored level:
            // from 7 to "Level 9".
            Assert.Equal("Level " + (level + 2), Text(Card(7).HeroCardVisual, "levelLabel"));
        }
    }

    [Fact]
    public void RefusedUpgradeClosesTheLoading()
    {
        Open();
        Click(Card(7));
        // Gold is emptied after the panel is open, so the upgrade is refused. The loading popup
        // must still close, and both the label and the saved level stay at their old values.
        Doc("balance").BaseData["gold"] = 0L;
        Confirm("upgradeButton");

        Assert.False(Kit.Get<GameObject>(Modals.Instance, "_loadingPopup").activeSelf);
        Assert.Equal(("Level 1", 0L), (Text(panel, "levelLabel"), Doc("heroes").GetGSDataList("levels")[0].GetLong("level")));
    }

    [Fact]
    public void DetailsShowTheStatsAndTheFirstAttack()
    {
        Open(2);
        Click(Card(7));

        var shown = new[] { "hp", "hit", "hitTitle", "speed", "block", "critical" }.Select(x => Text(panel, x));
        Assert.Equal(new[] { "60", "38/24", "Hit (1)", "-", "10% Chance", "5 / 150%" }, shown);
        Assert.Equal(new[] { "Resistence", "Weakness", "Immune" }, Kit.Get<UILabel[]>(panel, "resistenceTitles").Select(x => x.text));
        Assert.Equal(new[] { "25% NONE", "25% NONE", "NONE" }, Kit.Get<UILabel[]>(panel, "resistenceValues").Select(x => x.text));

        // Changing the cached hero and clicking again shows that the panel reads the hero afresh
        // on each click. The speed label shows attackDelay, and a HEAL first attack switches the
        // title to "Heal " with its trailing space and shows the heal icon.
        var h = CachedResources.GetCachedHeroes()[7];
        h.attackDelay = 998;
        h.HeroAttack.attackOrder[0].type = HeroAttack.AttackType.HEAL;
        Click(Card(7));
        Assert.Equal(new[] { "998", "Heal " }, new[] { "speed", "hitTitle" }.Select(x => Text(panel, x)));
        Assert.True(Kit.Get<GameObject>(panel, "healIcon").activeSelf);
    }

    [Fact]
    public void AReductionOf0_8Reads20PercentResistance()
    {
        Open();
        // A reduction of 0.8 is shown as the share blocked: (1 - 0.8) × 100 = 20%.
        CachedResources.GetCachedHeroes()[7].resistences[0].reduction = 0.8f;
        Click(Card(7));
        Assert.Equal("20% NONE", Kit.Get<UILabel[]>(panel, "resistenceValues")[0].text);
    }
}
