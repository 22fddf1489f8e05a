/*
 * Tests the UI shared across scenes: the heading bar, the store, payment and video popups,
 * rewarded ads, quests, news, achievements, the rewards track, ranking, sound, analytics events
 * and forge notifications. LoadPlayer pulls every data model from the server document. Ui builds
 * on it with a UI root, the named popup prefabs and a store of ten packs. Bar and Shop add the
 * heading bar and then the open store on top of that. The static helpers read labels and buttons
 * by member name and flatten them into strings, so most assertions compare one space-joined
 * string. The server document starts at 2500 gold and 120 diamonds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameSparks.Core;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LocalGameData;
using static LocalSaveData;

public class SharedUITests : GameTest
{
    static Modals M => Modals.Instance;
    static PopupModal Current => M.currentPopupModal;
    static UIButton Button(Component owner, string field) => Kit.Get<UIButton>(owner, field);
    /// <summary>
    /// Joins label texts with single spaces, so an empty label leaves a double space, as in the "1
    /// 0  1" ranking case.
    /// </summary>
    static string Texts(Component owner, params string[] fields) => string.Join(" ", fields.Select(f => Kit.Get<UILabel>(owner, f).text));
    /// <summary>
    /// Makes count sprites under the parent; the ranking test gets the parent back from the first
    /// sprite.
    /// </summary>
    static UISprite[] Sprites(GameObject parent, int count) => Enumerable.Range(0, count).Select(i => Kit.Make<UISprite>("Sprite", parent)).ToArray();
    static PopupModal Popup(string name) => Kit.Prefab<PopupModal>("PopupModals/" + name);
    static T Find<T>() where T : Component => UnityEngine.Object.FindObjectOfType<T>();
    /// <summary>
    /// Reads as "gold/diamond" from the server document, e.g. "2500/120" before any purchase.
    /// </summary>
    static string ServerBalance() => Doc("balance").GetInt("gold") + "/" + Doc("balance").GetInt("diamond");
    /// <summary>
    /// Achievement IDs with their two prefixes cut off, joined by commas, e.g.
    /// "GOLD_1000,GOLD_3000".
    /// </summary>
    static string Reported() => string.Join(",", Social.ReportedAchievements.Select(a => a.id.Replace("YOUR_ACHIEVEMENT_RANK_", "").Replace("ACHIEVEMENT_ID_", "")));

    /// <summary>
    /// Authenticates the social user, refreshes each data model, and lets Answer settle them.
    /// RankingData is then filled by invoking its non-public FromGSData through reflection, as
    /// SetRanking does.
    /// </summary>
    static void LoadPlayer()
    {
        Social.localUser.Authenticate(null);
        CurrencyData.Refresh();
        GeneralData.Refresh();
        MetaData.Refresh();
        AchievementsData.Refresh();
        VirtualGoodsData.Refresh();
        BlacksmithData.Refresh();
        Answer();
        typeof(Game.Backend.DataModels.RankingData).GetMethod("FromGSData", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(RankingData, new object[] { "ranking", GameSparksServer.Document });
    }

    static SoundManager Ui(params string[] popups)
    {
        LoadPlayer();
        Kit.Make<UIRoot>();
        // ShowWarningPopup is always appended to the requested prefabs.
        Array.ForEach(popups.Append("ShowWarningPopup").ToArray(), p => Popup(p));
        Kit.Prefab<UIWidget>("PopupModals/ShowLoadingPopup");
        var store = Kit.Prefab<StoreModal>("PopupModals/ShowStorePopup");
        Kit.Make<UITable>("Table", store.gameObject);
        var packs = Enumerable.Range(0, 10).Select(i => Kit.Fill(Kit.Make<UIButton>("Pack", store.gameObject).gameObject.AddComponent<StorePack>())).ToArray();
        // Packs 0 to 2 are gold packs with costs 10, 45 and 80 and base rewards 100, 500 and 1000.
        // Packs 3 to 8 are diamond packs, and pack 9 is the promo pack.
        store.Set("goldPacks", packs[..3]).Set("diamondPacks", packs[3..9]).Set("promoPack", packs[9].Set("isPromoPack", true))
            .Set("goldPackCosts", new[] { 10, 45, 80 }).Set("goldPackRewards", new[] { 100, 500, 1000 });
        return Kit.Make<SoundManager>();
    }

    /// <summary>
    /// A quest item prefab with a widget, a button wired to OnClickedQuestItem, three star sprites,
    /// and "star_full" as its only star sprite name.
    /// </summary>
    static GameObject QuestItem()
    {
        var item = Kit.Prefab<QuestItem>("Quest");
        item.gameObject.AddComponent<UIWidget>();
        item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnClickedQuestItem"));
        return item.Set("stars", Sprites(item.gameObject, 3))
            .Set("missionsColor", new Color[2]).Set("pamphletSpriteNames", new string[2])
            .Set("starSpriteNames", new[] { "star_full" }).gameObject;
    }

    /// <summary>
    /// video sets VideoRewardTime in seconds from now: the default -1 puts it one second in the
    /// past, and null makes it DateTime.MinValue.
    /// </summary>
    static HeadingUI Bar(double? video = -1)
    {
        SceneManager.LoadScene("Tavern");
        Answer(1);
        Ui("ShowWatchVideo", "ShowPaymentConfirmation");
        LocalData.VideoRewardTime = video.HasValue ? DateTime.UtcNow.AddSeconds(video.Value) : DateTime.MinValue;
        var bar = Kit.Make<HeadingUI>();
        // The alert icon is hidden before Answer, so any later active state comes from the bar's
        // own code.
        bar.AlertIcon.SetActive(false);
        Answer();
        return bar;
    }

    /// <summary>
    /// Opening the store clears CanShowPromoAlert; the store popup is then taken from Modals.
    /// </summary>
    static StoreModal Shop()
    {
        var bar = Bar();
        LocalData.CanShowPromoAlert = true;
        Click(Button(bar, "btnStore"));
        Answer();
        Assert.False(LocalData.CanShowPromoAlert);
        return M.StorePopupGO.GetComponent<StoreModal>();
    }

    /// <summary>
    /// Passing true includes inactive packs in the index.
    /// </summary>
    static StorePack Pack(StoreModal store, int i) => store.GetComponentsInChildren<StorePack>(true)[i];

    [Fact]
    public void VideoAddsBonusGold()
    {
        AdsController.Init();
        var bar = Bar();
        // The level bar is filled to 0.4. The video offers 33 gold, paid once Answer(3) settles:
        // the bar and the server both reach 2500 + 33 = 2533. The next video then waits about five
        // minutes, with its button disabled.
        Assert.Equal(0.4f, Kit.Get<UISprite>(bar, "levelBarSprite").fillAmount, 3);
        Click(Button(bar, "btnVideo"));
        Assert.Equal("33", Texts(Current, "goldCostText"));
        Click(Button(Current, "posBtn"));
        Answer(3);
        Assert.Equal("2533 2533/120 VideoCongratulations", Texts(bar, "gold") + " " + ServerBalance() + " " + Current.GetBodyText());
        Assert.InRange((LocalData.VideoRewardTime - DateTime.UtcNow).TotalMinutes, 4.9, 5);
        Assert.False(Button(bar, "btnVideo").isEnabled);
        Assert.Contains(FirebaseAnalytics.Events, e => e.name == "WATCHED_VIDEO");
    }

    /// <summary>
    /// Only the first case shows the video button with its alert and lets Escape go to Loading; the
    /// other three cases stay in Tavern. A callback set on Back runs when Escape is pressed.
    /// </summary>
    [Theory]
    [InlineData(false, false, false, -1.0, "Loading")]
    [InlineData(false, true, false, 60.0, "Tavern")]
    [InlineData(false, false, true, null, "Tavern")]
    [InlineData(true, false, false, -1.0, "Tavern")]
    public void BarFollowsFirstPlayVideoAndBack(bool firstPlay, bool callback, bool popupOpen, double? video, string scene)
    {
        bool called = false;
        Doc("general").BaseData["firstPlay"] = firstPlay;
        var bar = Bar(video);
        // On first play the bar shows 0 gold, 0 diamonds and level 0, and Back and Store are
        // disabled.
        Assert.Equal(firstPlay ? "0 0 0" : "2500 120 3", Texts(bar, "gold", "diamond", "levelLabel"));
        Assert.Equal(!firstPlay, Button(bar, "btnBack").isEnabled && Button(bar, "btnStore").isEnabled);
        Assert.Equal(scene == "Loading", Button(bar, "btnVideo").isEnabled && Kit.Get<GameObject>(bar, "alertVideo").activeSelf);
        // The promo alert shows only on a Saturday or Sunday.
        Assert.Equal(DateTime.Today.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday, LocalData.CanShowPromoAlert && bar.AlertIcon.activeSelf);
        bar.Set("btnBackCallback", callback ? new EventDelegate(() => called = true) : new EventDelegate());
        M.isPopupOpen = popupOpen;
        EngineHost.PressKey(KeyCode.Escape);
        Answer();
        Assert.Equal(callback, called);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void GoldPackCostsDiamonds()
    {
        var store = Shop();
        // The gold labels show each base reward plus a tenth: 100, 500 and 1000 become 110, 550
        // and 1100.
        Assert.Equal("110 550 1100", string.Join(" ", Enumerable.Range(0, 3).Select(i => Texts(Pack(store, i), "goldRewardLabel"))));
        // Pack 1 costs 45 diamonds: 120 − 45 = 75 and 2500 + 550 = 3050 gold, both on the server
        // and in the store labels.
        Click(Pack(store, 1));
        Assert.Equal("45", Texts(Current, "diamondCostText"));
        Click(Button(Current, "posBtn"));
        Answer();
        Assert.Equal("3050/75 3050 75", ServerBalance() + " " + Texts(store, "goldLabel", "diamondLabel"));
        Assert.Contains(FirebaseAnalytics.Events, e => e.name == "OPENED_STORE");
    }

    /// <summary>
    /// Both cases buy promo pack 9, and PayNextPurchase decides whether the purchase is paid. If
    /// paid, the balance goes from 2500/120 to 4500/170 and the promo section closes. If not, a
    /// purchase-failed log is written and nothing changes.
    /// </summary>
    [Theory]
    [InlineData(9, "combo_1", false, "2500/120")]
    [InlineData(9, "combo_1", true, "4500/170")]
    public void MoneyPackCreditsOnlyWhenPaid(int index, string product, bool paid, string balance)
    {
        LocalData.IsComboPackAvailable = true;
        LocalData.ComboGeneratedTime = DateTime.Today;
        UM_InAppPurchaseManager.PayNextPurchase(paid ? product : "");
        var store = Shop();
        Assert.Equal("2200 55", Texts(Pack(store, 9), "goldRewardLabel", "diamondRewardLabel"));
        Click(Pack(store, index));
        Answer(3);
        Assert.Equal(!paid, EngineHost.Logs.Contains("Product " + product + " purchase Failed"));
        Assert.Equal(balance, ServerBalance());
        Assert.Equal(!paid, LocalData.IsComboPackAvailable && Kit.Get<GameObject>(store, "sectionPromo").activeSelf);
    }

    /// <summary>
    /// A completed ad runs the reward. An incomplete ad runs the interrupt callback, or shows
    /// VideoInterrupted when there is no callback. A failed ad, or no fill, shows VideoNotReady.
    /// </summary>
    [Theory]
    [InlineData("incentivized_result_complete", true, "reward", null)]
    [InlineData("incentivized_result_incomplete", true, "interrupted", null)]
    [InlineData("incentivized_result_incomplete", false, null, "VideoInterrupted")]
    [InlineData("failed", true, null, "VideoNotReady")]
    [InlineData(null, true, null, "VideoNotReady")]
    public void VideoEndsAsTheAdReports(string result, bool callback, string ran, string warning)
    {
        Ui();
        AdsController.Init();
        Answer();
        HZIncentivizedAd.NextResult = result;
        // A null result stands for an ad with no fill.
        HZIncentivizedAd.NoFill = result == null;
        string done = null;
        AdsController.WatchRewardedVideo(() => done = "reward", callback ? () => done = "interrupted" : null);
        Answer();
        Assert.Equal(ran, done);
        Assert.Equal(warning, Current?.GetBodyText());
        // The loading popup may not exist; ?? false counts that as closed.
        Assert.False(Kit.Get<GameObject>(M, "_loadingPopup")?.activeSelf ?? false);
    }

    [Fact]
    public void EachVideoOfASessionPays()
    {
        Ui();
        AdsController.Init();
        Answer();
        int paid = 0;
        // Two rewarded videos in one session each run the reward, and no popup is left open.
        AdsController.WatchRewardedVideo(() => paid++, null);
        Answer();
        AdsController.WatchRewardedVideo(() => paid++, null);
        Answer();
        Assert.Equal(2, paid);
        Assert.Null(Current);
    }

    [Theory]
    [InlineData("posBtn", "video")]
    [InlineData("negBtn", "coin")]
    public void CoinOrVideoRunsTheChoice(string button, string choice)
    {
        var sound = Ui("ShowCoinVideoPopup");
        // A warning is opened first, so another popup is already up when the coin-or-video popup
        // appears; after the choice, isPopupOpen stays true.
        Modals.ShowWarning();
        string chosen = null;
        Modals.ShowCoinVideoPopup(40, Currency.Diamond, () => chosen = "video", () => chosen = "coin");
        var popup = Current;
        // For a cost of 40, the body and the negative button together read "Or 40".
        Assert.Equal("Or 40", Texts(popup, "bodyText", "negBtnText"));
        Click(Button(popup, button));
        Assert.Equal(choice, chosen);
        Assert.True(!popup.gameObject.activeSelf && M.isPopupOpen);
        // Only one click sound is played.
        Assert.Single(Kit.Get<AudioSource>(sound, "sfxSource").PlayedClips);
    }

    /// <summary>
    /// 2500 gold is exactly enough. A cost of 2501 gold, or 121 diamonds, is one over the balance
    /// and opens the no-money popup instead. Money costs never check the balance.
    /// </summary>
    [Theory]
    [InlineData(Currency.Gold, 2500, null)]
    [InlineData(Currency.Gold, 2501, "NoGold")]
    [InlineData(Currency.Diamond, 121, "NoDiamond")]
    [InlineData(Currency.Money, 99999, null)]
    public void PaymentNeedsTheBalance(Currency currency, int cost, string noMoney)
    {
        Ui("ShowPaymentConfirmation", "ShowNoMoneyPopup");
        bool paid = false;
        Modals.ShowPaymentConfirmation(cost, currency, () => paid = true);
        var popup = Current;
        Click(Button(popup, "posBtn"));
        Assert.Equal(noMoney == null, paid);
        // On success the confirmation stays current. On failure the confirmation hides under the
        // no-money popup, whose negative button opens the store.
        Assert.Equal(noMoney ?? "ConfirmPayment", Current.GetBodyText());
        Assert.Equal(noMoney != null, M.isPopupOpen && !popup.gameObject.activeSelf);
        Click(Button(Current, "negBtn"));
        Assert.Equal(noMoney != null, M.StorePopupGO?.activeSelf ?? false);
    }

    [Fact]
    public void TutorialShowsKingMood()
    {
        Ui("ShowTutorialPopup");
        var moods = new[] { King.Sad, King.Happy, King.Default, King.Surprised };
        // Sad and Happy share rei3, Default shows rei2, and Surprised shows rei1.
        Assert.Equal("rei3 rei3 rei2 rei1", string.Join(" ", moods.Select(m =>
        {
            Modals.ShowTutorialPopup(null, m);
            return Kit.Get<UISprite>(Current, "kingSprite").spriteName;
        })));
    }

    /// <summary>
    /// Escape closes the question unless it is first play or CanBlockClose is set. When blocked,
    /// the close button does nothing, both answer buttons run their callbacks, and the popup stays
    /// open. When not blocked, the popup ends up closed and the answer buttons run nothing.
    /// </summary>
    [Theory]
    [InlineData(false, false)]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void EscapeClosesPopups(bool firstPlay, bool blocked)
    {
        Ui("ShowQuestionPopup");
        GeneralData.FirstPlay = firstPlay;
        string said = "";
        Modals.ShowQuestionPopup(() => said += "yes", () => said += "no");
        var question = Current;
        question.CanBlockClose = blocked;
        EngineHost.PressKey(KeyCode.Escape);
        Answer();
        Assert.Equal(firstPlay || blocked, question.gameObject.activeSelf && M.isPopupOpen);
        Click(Button(question, "closeBtn"));
        Click(Button(question, "posBtn"));
        Click(Button(question, "negBtn"));
        Assert.Equal(blocked ? "yesno" : "", said);
        Assert.Equal(blocked, question.gameObject.activeSelf);
    }

    static IEnumerable<string> Items(Component owner, params string[] fields) => owner.GetComponentsInChildren<QuestItem>().Select(q => Texts(q, fields));

    [Fact]
    public void QuestsListOpenMissions()
    {
        ((List<object>)Doc("general").BaseData["missions"]).Add(new Dictionary<string, object> { ["type"] = "battle5", ["progress"] = 1.0 });
        // The extra battle5 mission is added to the server document before Ui loads it, so it
        // appears as the third daily quest at 1/5.
        Ui();
        // Hero prefabs 1 to 7 are registered here; the useHero3 quest expects char2_name.
        for (int id = 1; id <= 7; id++)
        {
            Kit.Prefab<HeroStats>("Heroes/Hero" + id).heroID = id;
        }
        HeroData.Refresh();
        Kit.Prefab<PopupQuests>("PopupModals/PopupQuests").Set("_questPrefab", QuestItem());
        Modals.ShowQuestsPopup();
        Answer(3);
        var quests = Find<PopupQuests>();
        string[] fields = { "descriptionLabel", "progressLabel", "coinRewardLabel", "expRewardLabel" };
        // Each row is description, progress, coin reward and exp reward; "-" marks a missing
        // reward.
        Assert.Equal(new[] { "battle3 1/3 110 22", "useHero3 char2_name 0/3 55 11", "battle5faction FactionRed 1/5 - -" },
            Items(Kit.Get<UIGrid>(quests, "_gridDaily"), fields));
        Assert.Equal(new[] { "Win II 9/25 550 55", "Battle I 17/20 330 33", "Forge I 3/10 275 -", "Hire I 1/3 - 55",
            "Reach level I 5/5 440 -", "Unlock forge I 1/1 - -" }, Items(Kit.Get<UIGrid>(quests, "_gridFixed"), fields));
    }

    /// <summary>
    /// The chosen language picks the news body, but in both news cases the stored description is
    /// the English text. Without news, the version label reads "v 1.0" with NoNews and an empty
    /// description is stored.
    /// </summary>
    [Theory]
    [InlineData("English", true, "1.2 New heroes in the caravan.")]
    [InlineData("Portuguese-BR", true, "1.2 Forge boosters are faster.")]
    [InlineData("English", false, "v 1.0 NoNews")]
    public void NewsInTheChosenLanguage(string language, bool withNews, string shown)
    {
        PlayerPrefs.SetString("ChosenLanguage", language);
        // Without news, the "news" entry is removed from the metadata before Ui loads it.
        Doc("properties").GetGSData("GENERAL_METADATA").BaseData.Remove(withNews ? "" : "news");
        Ui();
        Kit.Prefab<PopupNews>("PopupModals/PopupNews");
        Modals.ShowNewsPopup();
        Answer();
        Assert.Equal(shown, Texts(Find<PopupNews>(), "_labelVersion", "_labelBody"));
        Assert.Equal(withNews ? "New heroes in the caravan." : "", LocalData.NewsDescription);
    }

    [Fact]
    public void EarnedMessagesShowItems()
    {
        Ui();
        Kit.Prefab<PopupAchievements>("PopupModals/ShowAchievementsPopup").Set("_questPrefab", QuestItem());
        // Reads Modals.Instance ahead of the server pushes.
        _ = M;
        // Achievement win2 and a battle3 mission arrive as pushes, and Answer(4) delivers them;
        // gold ends at 3000.
        GameSparksServer.PushAchievementEarned("win2");
        GameSparksServer.PushScriptMessage("missionEarnedMessage", new GSData(new Dictionary<string, object> { ["type"] = "battle3" }));
        Answer(4);
        var popup = Find<PopupAchievements>();
        var items = popup.GetComponentsInChildren<QuestItem>();
        Assert.Equal(new[] { "Win II 25/25", "battle3 3/3" }, Items(popup, "descriptionLabel", "progressLabel"));
        // Win II fills two of its three stars; the third keeps no sprite name.
        Assert.Equal(new[] { "star_full", "star_full", null }, Kit.Get<UISprite[]>(items[0], "stars").Select(x => x.spriteName));
        Assert.Equal(3000, CurrencyData.Gold);
        // Clicking the items closes the popup and clears isPopupOpen.
        Array.ForEach(items, Click);
        Assert.False(popup.gameObject.activeSelf || M.isPopupOpen);
    }

    /// <summary>
    /// A track of eight sprite slots, each with its own amount label.
    /// </summary>
    static RewardsHandler Rewards()
    {
        var track = Kit.Make<RewardsHandler>();
        var slots = Sprites(track.gameObject, 8);
        track.Set("rewards", slots.Select(s => s.gameObject).ToArray()).Set("rewardsLabels", slots.Select(s => Kit.Make<UILabel>("Amount", s.gameObject)).ToArray());
        Answer();
        return track;
    }

    /// <summary>
    /// A slot with a sprite name counts as claimed, a grey one as locked, and any other as the next
    /// to claim.
    /// </summary>
    static string Slots(RewardsHandler track) => string.Concat(Kit.Get<GameObject[]>(track, "rewards").Select(r => r.GetComponent<UISprite>())
        .Select(s => s.spriteName != null ? "Claimed " : s.color == Color.grey ? "Grey " : "Next "));

    [Fact]
    public void RewardsTrackShowsSlots()
    {
        // 59.5 minutes after the last refresh, two slots are claimed, the third is next, and the
        // timer reads 23:00.
        Doc("general").BaseData["rewardsLastRefresh"] = DateTime.UtcNow.AddMinutes(-59.5).ToString("o");
        LoadPlayer();
        var track = Rewards();
        Assert.Equal("55 82 110 5 165 11 275 22", string.Join(" ", Kit.Get<UILabel[]>(track, "rewardsLabels").Select(l => l.text)));
        Assert.Equal("Claimed Claimed Next Grey Grey Grey Grey Grey ", Slots(track));
        Assert.Equal("23:00", Texts(track, "rewardTime"));

        // A refresh two days old, with wins set to zero, resets the track once it is re-enabled,
        // so only the first slot is next.
        Doc("general").BaseData["rewardsLastRefresh"] = DateTime.UtcNow.AddDays(-2).ToString("o");
        GeneralData.Refresh();
        Answer();
        Doc("general").BaseData["rewardsWin"] = 0;
        track.gameObject.SetActive(false);
        track.gameObject.SetActive(true);
        Answer();
        Assert.Equal("Next Grey Grey Grey Grey Grey Grey Grey ", Slots(track));
    }

    /// <summary>
    /// 999 gold with 8 wins reports only WIN_STREAK; 3000 gold reports GOLD_1000 and GOLD_3000;
    /// 5000 gold adds GOLD_5000. In every case the feedback flag ends false.
    /// </summary>
    [Theory]
    [InlineData(999, 8, true, "WIN_STREAK")]
    [InlineData(3000, 8, false, "GOLD_1000,GOLD_3000")]
    [InlineData(5000, 7, true, "GOLD_1000,GOLD_3000,GOLD_5000")]
    public void RewardsRefreshAndUnlock(int gold, int wins, bool feedback, string unlocked)
    {
        Doc("balance").BaseData["gold"] = gold;
        // Wins are zero while LoadPlayer runs and are set afterwards, so the new track's claimed
        // slots equal wins.
        Doc("general").BaseData["rewardsWin"] = 0;
        LocalData.CanShowFeedback = feedback;
        LoadPlayer();
        Doc("general").BaseData["rewardsWin"] = wins;
        Assert.Equal(wins, Slots(Rewards()).Split("Claimed").Length - 1);
        Assert.Equal(unlocked, Reported());
        Assert.False(LocalData.CanShowFeedback);
    }

    /// <summary>
    /// Each case reads the rank label, the index of the active rank object, the reported
    /// achievement and the score, then the active star group's full stars. E.g. 14 stars show rank
    /// 5 at index 1, no achievement and score 5, with two of three stars full.
    /// </summary>
    [Theory]
    [InlineData(0, "1 0  1", "000")]
    [InlineData(14, "5 1  5", "110")]
    [InlineData(30, "10 2 10_ID 10", "1110")]
    [InlineData(400, "50 9 50_ID 50", "1111111")]
    public void RankingFollowsTheStars(int stars, string shown, string row)
    {
        Doc("ranking").BaseData["stars"] = stars;
        LoadPlayer();
        var ranks = Enumerable.Range(0, 10).Select(i => new GameObject()).ToArray();
        // The groups hold 3 to 7 star sprites, one group for each size.
        var groups = Enumerable.Range(3, 5).Select(tier => Sprites(new GameObject(), tier)[0].transform.parent.gameObject).ToArray();
        RankingHandler handler = null;
        EngineHost.Build(() =>
        {
            handler = Kit.Make<RankingHandler>().Set("ranks", ranks);
            handler.gameObject.AddComponent<RankingStars>().Set("starsGroup", groups);
        });
        Assert.Equal(shown, Texts(handler, "rankLabel") + " " + Array.FindIndex(ranks, r => r.activeSelf) + " " + Reported() + " " + Social.ReportedScores.Single().score);
        Assert.Equal(row, string.Concat(groups.Single(g => g.activeSelf).GetComponentsInChildren<UISprite>().Select(x => x.spriteName == "star_full" ? 1 : 0)));
    }

    [Theory]
    [InlineData(false, "musicMenu matchmakingMusic soundVictory soundDefeat")]
    [InlineData(true, "musicMenu soundVictory soundDefeat")]
    public void SoundFollowsScenes(bool firstPlay, string played)
    {
        var sound = Ui();
        GeneralData.FirstPlay = firstPlay;
        foreach (var scene in new[] { "MainScreen", "Blacksmith", "Gameplay" })
        {
            SceneManager.LoadScene(scene);
            Answer();
        }
        sound.PlayVictoryMusic();
        sound.PlayDefeatMusic();
        var music = Kit.Get<AudioSource>(sound, "musicSource");
        Assert.Equal(played, string.Join(" ", music.PlayedClips.Select(c => c.name)));
        // A SoundPlay on a button plays its clip on click.
        var button = Kit.Make<UIButton>();
        Kit.Fill(button.gameObject.AddComponent<SoundPlay>());
        Answer();
        Click(button);
        Assert.Equal("audioClip", Kit.Get<AudioSource>(sound, "sfxSource").PlayedClips.Single().name);
        // Music and SFX are toggled off, and a new SoundManager then starts with both off and a
        // music volume of 0.
        sound.ToggleMusic();
        sound.ToggleSFX();
        UnityEngine.Object.DestroyImmediate(sound.gameObject);
        var next = Kit.Make<SoundManager>();
        Assert.False(next.IsMusicActive || next.IsSFXActive || Kit.Get<AudioSource>(next, "musicSource").volume > 0);
    }

    [Fact]
    public void EachTrackLogsItsEvent()
    {
        var a = AnalyticsController.Instance;
        // Localization names hero 7. Hero 9 has no name set, so its parameter is logged empty.
        Localization.Set("char7_name", "Nyx");
        a.TrackLoginFB(); a.TrackLoginGP(); a.TrackStartGame(); a.TrackDailyQuests(); a.TrackTutorial(); a.TrackCaravanRefreshWithVideo();
        // "Male" with a capital letter is logged as PLAYER_GENDER_UNKNOWN.
        a.TrackCaravanRefreshWithDiamonds(); a.TrackPlayerGender("male"); a.TrackPlayerGender("female"); a.TrackPlayerGender("Male");
        a.TrackForgeCurrency(AnalyticsController.ForgedType.VIDEO); a.TrackSelectFaction(Faction.PURPLE); a.TrackMatchResult(MatchResult.Draw);
        a.TrackUnlockForge(2); a.TrackMatchAgainst("Human"); a.TrackMatchAgainst("AI"); a.TrackHireHero(7); a.TrackHireHero(9); a.TrackDestroyCards(5);
        Assert.Equal("LOGIN_FB LOGIN_GOOGLEPLAY STARTED_GAME COMPLETED_DAILY_QUESTS TUTORIAL_COMPLETED CARAVAN_REFRESH_VIDEO CARAVAN_REFRESH_DIAMONDS " +
            "PLAYER_GENDER_MALE PLAYER_GENDER_FEMALE PLAYER_GENDER_UNKNOWN FORGED_VIDEO SELECTED_FACTION_PURPLE MATCH_RESULT_DRAW " +
            "UNLOCKED_FORGE:Forge=2 MATCH_OPPONENT_HUMAN MATCH_OPPONENT_AI HIRED_HERO:Hero=Nyx HIRED_HERO:Hero= DESTROYED_CARDS:Card ID=5",
            string.Join(" ", FirebaseAnalytics.Events.Select(e => e.name + string.Concat(e.parameters.Select(p => ":" + p.Key + "=" + p.Value)))));
    }

    [Fact]
    public void ForgeNotification()
    {
        LoadPlayer();
        // Forge 0 gets a ForgeData built from these arguments. After forges 0 and 1 are scheduled,
        // a single notification is pending, due in about 7200 seconds.
        BlacksmithData.ForgeList[0] = new Game.Backend.DataModels.BlacksmithData.ForgeData(false, 1, DateTime.UtcNow, true);
        var pending = AndroidNotificationManager.Instance;
        NotificationHandler.Instance.ScheduleForgeNotification(0);
        NotificationHandler.Instance.ScheduleForgeNotification(1);
        var first = pending.LoadPendingNotifications().Single();
        Assert.InRange((first.fireDate - DateTime.Now).TotalSeconds, 7190, 7200);
        // Rescheduling forge 1 a second later leaves one pending notification, due in about 14400
        // seconds. The stored IDs hold both, and the last two entries keep -1.
        EngineHost.RunSeconds(1.1f);
        NotificationHandler.Instance.ScheduleForgeNotification(1);
        var second = pending.LoadPendingNotifications().Single();
        Assert.InRange((second.fireDate - DateTime.Now).TotalSeconds, 14390, 14400);
        Assert.Equal(new[] { first.id, second.id, -1, -1 }, LocalData.ForgeNotificationIDs);
    }
}
