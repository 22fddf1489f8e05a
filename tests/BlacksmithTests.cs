/*
 * Drives the blacksmith scene through clicks and checks what the player sees, which requests reach
 * the server and what ends up in the local models, analytics and notifications. A test may edit
 * the server document through Doc or Forge before Open loads the player and builds the scene.
 * After a click that sends requests, Answer is called before any result is read. Popups are read
 * through Popup and accepted with Confirm, and most tests end by asserting that the engine host
 * caught no exceptions.
 */
using System;
using System.Linq;
using com.zaltelio.standards;
using GameSparks.Core;
using UnityEngine;
using Xunit;
using static BlacksmithBuilders;
using Status = com.zaltelio.standards.ForgeObj.ForgeStatus;

public class BlacksmithTests : GameTest
{
    /// <summary>Loads the player's data and opens the blacksmith scene as the editor lays it out.</summary>
    static BlacksmithManager Open()
    {
        // The arguments are passed as they stand; the tests rely only on the document this leaves,
        // e.g. 2500 gold and 120 diamonds, and forge 0 idle, forge 1 ready and forges 2 and 3
        // locked.
        Player(1, 2, 3, 4, 5, 6);
        var m = Smithy();
        // One frame runs before the manager is returned, so tests see the scene as it stands after
        // its first update.
        EngineHost.RunFrames(1);
        return m;
    }

    static string Text(object owner, string label) => Kit.Get<UILabel>(owner, label).text;

    static PopupModal Popup => Modals.Instance.currentPopupModal;

    /// <summary>
    /// Accepts the open popup through its "posBtn" button and then calls Answer(4), as every paid
    /// action here does after confirming.
    /// </summary>
    static void Confirm()
    {
        Click(Kit.Get<UIButton>(Popup, "posBtn"));
        Answer(4);
    }

    /// <summary>
    /// Points into the server's "blacksmith" document, so edits made before Open change what the
    /// player loads. Edits made after Open only matter once a request reads the document again.
    /// </summary>
    static GSData Forge(int i) => Doc("blacksmith").GetGSDataList("forges")[i];

    /// <summary>
    /// Hidden rows are filtered out, so the count is what the player sees and not every UpgradeCard
    /// under the grid.
    /// </summary>
    static UpgradeCard[] Rows(BlacksmithManager m) =>
        Kit.Get<UIGrid>(m.cardSellVC, "upgradeGrid").GetComponentsInChildren<UpgradeCard>().Where(r => r.gameObject.activeSelf).ToArray();

    [Fact]
    public void ForgesShowTheirStateAndActByIt()
    {
        var m = Open();
        var forges = m.controller.ForgeObjList;
        Assert.Equal(new[] { "Forge 1", "Forge 2", "Forge 3", "Forge 4" }, forges.Select(f => f.ForgeName.text));
        // The lock is shown only on the two LOCKED forges, and the alert only on the READY one.
        Assert.Equal(new[] { Status.IDLE, Status.READY, Status.LOCKED, Status.LOCKED }, forges.Select(f => f.CurrentForgeStatus));
        Assert.Equal(new[] { false, false, true, true }, m.view.SmithLocks.Select(l => l.activeSelf));
        Assert.Equal(new[] { false, true, false, false }, m.view.SmithAlerts.Select(a => a.activeSelf));

        // Smith button 2 belongs to a locked forge, so clicking it must leave the booster view
        // closed.
        Click(m.controller.SmithButtons[2]);
        Assert.False(m.cardBoosterVC.IsBoosterOpen);
        Click(forges[0].ForgeButton);
        Assert.True(m.cardBoosterVC.IsBoosterOpen);
        Click(m.controller.SmithButtons[1]);
        Answer();
        // Convert.ToInt32 lets the check hold whichever numeric type the attribute was stored as.
        Assert.Equal(1, Convert.ToInt32(GameSparksServer.Requests.Single(r => r.EventKey == "COLLECT_FORGE_BOOSTER").Attributes["forgeIndex"]));
        Assert.True(m.cardCollectVC.IsCollectOpen);
        // The upgrade button opens the sell view even on forge 3, which is locked.
        Click(forges[3].UpgradeButton);
        Assert.True(m.cardSellVC.IsSellOpen);
        Assert.Empty(EngineHost.Exceptions);
    }

    /// <summary>
    /// One row per booster type. A null cost label marks booster 1, which opens no price popup, so
    /// Confirm is skipped for it. Booster 0 still asks to confirm a price of "0".
    /// </summary>
    [Theory]
    [InlineData(0, "3", "1H", "Booster1Desc", "goldCostText", "0", "FORGED_FREE", 1)]
    [InlineData(1, "5", "2H", "CardRareGuaranteed", null, null, "FORGED_VIDEO", 1)]
    [InlineData(2, "5", "4H", "CardRareGuaranteed", "goldCostText", "500", "FORGED_GOLD", 0)]
    [InlineData(3, "5", "8H", "CardUltraRareGuaranteed", "diamondCostText", "50", "FORGED_DIAMOND", 0)]
    public void BuyingABoosterPaysAndStartsTheForge(int booster, string cards, string hours, string description, string costLabel, string cost, string tracked, int notifications)
    {
        var m = Open();
        var vc = m.cardBoosterVC;
        Assert.Equal(new[] { "500", "50" }, Kit.Get<UILabel[]>(vc, "boosterTypePrices").Select(l => l.text));
        Click(m.controller.ForgeObjList[0].ForgeButton);
        Click(vc.BoosterTypes[booster]);
        Assert.Equal(new[] { cards, hours, description }, new[] { "cardsAmountLabel", "timeLabel", "descriptionLabel" }.Select(l => Text(vc, l)));
        Assert.Equal(Colors[booster], Kit.Get<UILabel>(vc, "titleLabel").color);
        Click(Kit.Get<UIButton>(vc, "forgeButton"));
        if (costLabel != null)
        {
            Assert.Equal(cost, Text(Popup, costLabel));
            Confirm();
        }
        Answer(3);

        Assert.Equal(booster, Forge(0).GetLong("boosterType"));
        // Only booster 2 costs gold (2500 - 500 = 2000) and only booster 3 costs diamonds (120 -
        // 50 = 70); boosters 0 and 1 leave both balances as they were.
        Assert.Equal(booster == 2 ? 2000 : 2500, LocalGameData.CurrencyData.Gold);
        Assert.Equal(booster == 3 ? 70 : 120, LocalGameData.CurrencyData.Diamond);
        Assert.Equal(Status.WORKING, m.controller.ForgeObjList[0].CurrentForgeStatus);
        Assert.Equal(tracked, FirebaseAnalytics.Events.Last().name);
        var pending = AndroidNotificationManager.Instance.LoadPendingNotifications();
        // Boosters 0 and 1 schedule one notification and boosters 2 and 3 none. The saved id for
        // forge 0 must match the scheduled one, or be -1 when nothing was scheduled.
        Assert.Equal(notifications, pending.Count);
        Assert.Equal(pending.Count > 0 ? pending[0].id : -1, LocalSaveData.LocalData.ForgeNotificationIDs[0]);
        Assert.False(vc.IsBoosterOpen);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void CollectingRevealsTheCardsLastFirst()
    {
        var m = Open();
        var vc = m.cardCollectVC;
        // Forge 1 starts READY, so its button collects instead of opening the booster view.
        Click(m.controller.ForgeObjList[1].ForgeButton);
        Answer();
        // The deck had 12 cards before the collect, so what follows them (17 - 12 = 5 cards) is
        // what the booster gave.
        var got = Doc("deck").GetGSDataList("allCards").Skip(12).Select(c => (int)c.GetLong("cardID")).ToList();
        Assert.Equal(got, LocalSaveData.LocalData.NewCardsID);
        Assert.Equal(17, LocalGameData.DeckData.TotalCardsList.Length);
        // BoosterType -1 marks a forge with no booster, which is why the forge goes back to IDLE.
        Assert.Equal(-1, LocalGameData.BlacksmithData.ForgeList[1].BoosterType);
        Assert.Equal(Status.IDLE, m.controller.ForgeObjList[1].CurrentForgeStatus);
        // The reported score is the new card total, 17.
        Assert.Contains((17L, "MOST_CARDS_LEADERBOARD_ID"), Social.ReportedScores);

        EngineHost.RunSeconds(3);
        var cards = Kit.Get<GameObject[]>(vc, "collectCards");
        var glows = Kit.Get<UISprite[]>(vc, "cardsGlows");
        for (int i = 0; i < 5; i++)
        {
            // Slot i shows got[4 - i], so the last card received is laid out first. Its glow takes
            // Colors[(id - 1) % 4]; a card with id 6, for example, gets Colors[1].
            Assert.Equal(got[4 - i], cards[i].GetComponentInChildren<ActionCardVisual>().Card.CardID);
            Assert.Equal(Colors[(got[4 - i] - 1) % 4], glows[i].color);
        }
        // The close button stays hidden until the fifth card is clicked. The waits of one second
        // give each reveal time to finish.
        for (int i = 0; i < 5; i++)
        {
            Assert.False(vc.CloseCollectButton.gameObject.activeSelf);
            Click(cards[i].transform);
            EngineHost.RunSeconds(1);
        }
        Assert.True(vc.CloseCollectButton.gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Theory]
    [InlineData(0, 1, true, false)]
    [InlineData(3, 4, false, true)]
    public void PackAndAchievementFollowTheCards(int booster, int cardId, bool smallPack, bool achieved)
    {
        // The server is edited before Open, so the collect reads booster type and cards from these
        // values. All six deck entries share one dictionary.
        Forge(1).BaseData["boosterType"] = (long)booster;
        Doc("deck").BaseData["allCards"] = Enumerable.Repeat<object>(new System.Collections.Generic.Dictionary<string, object> { ["cardID"] = (long)cardId }, 6).ToList();
        var m = Open();
        Click(m.controller.ForgeObjList[1].ForgeButton);
        Answer();
        var packs = Kit.Get<GameObject[]>(m.cardCollectVC, "cardPacks");
        // Booster 0 with card 1 shows the first pack and reports no ultra-rare achievement;
        // booster 3 with card 4 shows the second pack and reports it.
        Assert.Equal(new[] { smallPack, !smallPack }, packs.Select(p => p.activeSelf));
        Assert.Equal(achieved, Social.ReportedAchievements.Any(a => a.id == "ULTRA_RARE_CARD_ACHIEVEMENT_ID"));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FinishNowChargesWholeHoursLeftAndCollects()
    {
        // Bought 1.5 hours ago on a 4-hour job, so 2.5 hours are left, which the label shows as
        // 02:29:xx once a few seconds have passed.
        Forge(1).BaseData["boosterPurchaseTime"] = DateTime.UtcNow.AddHours(-1.5).ToString("o");
        var notes = AndroidNotificationManager.Instance;
        // Ids 5 and 6 stand for forges 0 and 1. Finishing forge 1 must cancel id 6 alone and keep
        // 5.
        notes.ScheduleLocalNotification(new AndroidNotificationBuilder(5, "t", "m", 3600));
        notes.ScheduleLocalNotification(new AndroidNotificationBuilder(6, "t", "m", 3600));
        LocalSaveData.LocalData.ForgeNotificationIDs = new[] { 5, 6, -1, -1 };
        var m = Open();
        var forge = m.controller.ForgeObjList[1];
        Assert.Equal(Status.WORKING, forge.CurrentForgeStatus);
        Assert.StartsWith("02:29:", m.view.SmithTimeLabels[1].text);
        Assert.True(m.view.ForgeAnims[1].activeSelf);

        Click(forge.FinishNowButton);
        // 2.5 hours left round up to 3 whole hours, and 3 × 8 diamonds per hour gives 24, so
        // diamonds fall from 120 to 96.
        Assert.Equal("24", Text(Popup, "diamondCostText"));
        Confirm();
        Assert.Equal(96, LocalGameData.CurrencyData.Diamond);
        Assert.True(m.cardCollectVC.IsCollectOpen);
        Assert.Equal(new[] { 5 }, notes.LoadPendingNotifications().Select(n => n.id));
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ForgeSeenLockedPlaysItsUnlock()
    {
        var m = Open();
        // The lock is moved first so the test can check that the unlock particles appear where the
        // lock was.
        m.view.SmithLocks[2].transform.position = new Vector3(3, 2, 0);
        Forge(2).BaseData["isUnlocked"] = true;
        // Reloads the blacksmith model straight from the edited document, with no request, as if
        // the server had pushed the change while the scene was open.
        LocalGameData.BlacksmithData.FromGSData("blacksmith", GameSparksServer.Document);
        EngineHost.RunSeconds(2);
        Assert.Equal(Status.IDLE, m.controller.ForgeObjList[2].CurrentForgeStatus);
        Assert.False(m.view.SmithLocks[2].activeSelf);
        var unlocks = FirebaseAnalytics.Events.Where(e => e.name == "UNLOCKED_FORGE").ToList();
        Assert.Equal(2, unlocks.Single().parameters["Forge"]);
        // Only spawned copies (names ending in "(Clone)") are counted, so any particle systems
        // already in the scene are left out.
        var particles = UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Where(p => p.name.EndsWith("(Clone)")).ToList();
        Assert.Equal(3, particles.Count);
        Assert.All(particles, p => Assert.Equal(new Vector3(3, 2, 0), p.transform.position));
    }

    [Fact]
    public void RefusedCollectAndRushCloseTheLoading()
    {
        var m = Open();
        // The server no longer has a booster in forge 1 although the scene still shows it ready.
        // The refused collect must neither open the collect view nor leave a popup open.
        Forge(1).BaseData["boosterType"] = -1L;
        Click(m.controller.ForgeObjList[1].ForgeButton);
        Answer();
        Assert.False(m.cardCollectVC.IsCollectOpen || Modals.Instance.isPopupOpen);

        Forge(1).BaseData["boosterType"] = 2L;
        Forge(1).BaseData["boosterPurchaseTime"] = DateTime.UtcNow.ToString("o");
        // With 0 diamonds on the server, the confirmed rush is refused. The popup must still close
        // and the balance must stay at 0.
        Doc("balance").BaseData["diamond"] = 0L;
        m.cardCollectVC.OnClickedFinish(32);
        Confirm();
        Assert.False(Modals.Instance.isPopupOpen);
        Assert.Equal(0, Doc("balance").GetInt("diamond"));
    }

    [Fact]
    public void UpgradingASurplusCardPaysAndRebuildsTheList()
    {
        var m = Open();
        var heading = Kit.Get<UIPanel>(m.view, "panelHeading");
        Click(m.controller.ForgeObjList[0].UpgradeButton);
        // Two frames pass before the heading is checked. It sits at sorting order 7 while the sell
        // view is open and goes back to 1 when the view is closed.
        EngineHost.RunFrames(2);
        Assert.Equal(7, heading.sortingOrder);
        // Only one card qualifies for upgrading: it is held 6 times and its next level costs 200
        // gold.
        var row = Rows(m).Single();
        Assert.Equal(new[] { "6", "200" }, new[] { "amountLabel", "priceLabel" }.Select(l => Text(row, l)));
        Assert.False(Kit.Get<GameObject>(m.cardSellVC, "noCards").activeSelf);

        Click(Kit.Get<UIButton>(row, "upgradeButton"));
        Assert.Equal("200", Text(Popup, "goldCostText"));
        Confirm();
        Assert.Equal(2, LocalGameData.DeckData.GetCurrentLevel(1));
        Assert.Equal(2300, LocalGameData.CurrencyData.Gold);
        // The same row is reused after the upgrade, and its price rises to 400 for the next level
        // while gold drops from 2500 to 2300.
        Assert.Equal("400", Text(row, "priceLabel"));
        m.cardSellVC.CloseSell();
        Assert.Equal(1, heading.sortingOrder);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void TenthLevelIsPricedInDiamonds()
    {
        // With card 1 set to level 10 on the server, its upgrade is priced in diamonds (60)
        // instead of gold.
        Doc("deck").GetGSDataList("levels")[0].BaseData["level"] = 10L;
        var m = Open();
        Click(m.controller.ForgeObjList[0].UpgradeButton);
        EngineHost.RunFrames(2);
        var row = Rows(m).Single();
        Assert.True(Kit.Get<GameObject>(row, "diamondIcon").activeSelf);
        Click(Kit.Get<UIButton>(row, "upgradeButton"));
        Assert.Equal("60", Text(Popup, "diamondCostText"));
    }

    [Fact]
    public void NoCardsShowsWhenNoneIsHeldMoreThanFourTimes()
    {
        // Dropping the first two deck entries leaves no card held often enough to upgrade. The
        // grid then shows no active row and the "noCards" object appears.
        Doc("deck").BaseData["allCards"] = Doc("deck").GetGSDataList("allCards").Skip(2).Select(c => c.BaseData).ToList<object>();
        var m = Open();
        Click(m.controller.ForgeObjList[0].UpgradeButton);
        EngineHost.RunFrames(2);
        Assert.Empty(Rows(m));
        Assert.True(Kit.Get<GameObject>(m.cardSellVC, "noCards").activeSelf);
    }
}
