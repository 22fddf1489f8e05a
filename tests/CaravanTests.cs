/*
 * Tests the caravan scene, where heroes are offered in slots, hired with gold, and refreshed
 * either on a timer or early by video or diamonds. Open lets a test age the caravan by a number of
 * hours and give the player extra heroes. It then builds the scene, sets up ads and runs one
 * frame. Results are checked in the server document, the slot visuals, analytics events and the
 * bell animator's last state.
 */
using System;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;
using static HeroBuilders;

public class CaravanTests : GameTest
{
    CaravanManager caravan;

    /// <summary>
    /// caravanAge and extraHeroes go to Player unchanged; the tests pass hours such as 1.5 or 3.5,
    /// and hero ids such as 999.
    /// </summary>
    void Open(double caravanAge = 0, params int[] extraHeroes)
    {
        Player(caravanAge, extraHeroes);
        caravan = Caravan();
        AdsController.Init();
        EngineHost.RunFrames(1);
    }

    UIButton Slot(int i) => caravan.view.HeroesSlot[i];

    UISprite HeroSprite(int slot) => Kit.Get<UISprite>(Slot(slot).GetComponentInChildren<HeroCardVisual>(), "heroSprite");

    /// <summary>
    /// The bell animator's last played state; the tests expect "BellAnim" after a refresh.
    /// </summary>
    string Bell => Kit.Get<Animator>(caravan.view, "bellAnimator").LastPlayedState;

    [Fact]
    public void CloseReturnsTheCardAndHireTakesTheGoldAndGivesTheHero()
    {
        Open();
        Assert.Equal("800", Text(Slot(0).GetComponentInChildren<HeroCardVisual>(), "goldPriceLabel"));
        var grid = Kit.Get<UIGrid>(caravan.view, "grid").transform;
        Click(Slot(0));
        // Clicking a slot takes the card out of the grid; closing puts it back, but only after the
        // one second the test waits.
        Assert.NotEqual(grid, Slot(0).transform.parent);
        Click(caravan.view.BtnClose);
        EngineHost.RunSeconds(1);
        Assert.Equal(grid, Slot(0).transform.parent);

        Click(Slot(0));
        Click(caravan.view.BtnHire);
        Click(PopupButton("posBtn"));
        Answer(4);
        EngineHost.RunSeconds(1);

        Assert.Contains(Doc("heroes").GetGSDataList("allHeroes"), x => x.GetLong("heroID") == 8);
        // Hiring hero 8 at 800 gold leaves 2500 - 800 = 1700. The slot is then disabled and its
        // sprite turned grey.
        Assert.Equal(1700, Doc("balance").GetLong("gold"));
        Assert.False(Slot(0).isEnabled);
        Assert.Equal(Color.grey, HeroSprite(0).color);
        Assert.Equal("HIRED_HERO", FirebaseAnalytics.Events.Single().name);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void ChestSlotOpensThroughAddHeroWithCoins()
    {
        // Slot 1 is given hero 999, which Open also gives the player through extraHeroes.
        Doc("caravan").GetGSDataList("slots")[1].BaseData["heroID"] = 999L;
        Open(0, 999);
        Click(Slot(1));
        Answer();
        Assert.Equal(999, Convert.ToInt32(GameSparksServer.Requests.Last().Attributes["heroId"]));
        // The tenth coin (index 9) is active right after the request. After three seconds the slot
        // shows the "baus2" sprite.
        Assert.True(Kit.Get<Transform[]>(caravan.view, "coins")[9].gameObject.activeSelf);
        EngineHost.RunSeconds(3);

        Assert.Equal("baus2", Slot(1).GetComponentInChildren<UISprite>().spriteName);
    }

    [Fact]
    public void TimerCountsDownAndARunOutCaravanIsRebuiltWithTheBell()
    {
        Open(3.5);
        // A caravan 3.5 hours old shows about 30 minutes left, so its timer runs 4 hours.
        Assert.Matches("^00:(29:[0-5][0-9]|30:00)$", caravan.view.TimeText.text);
        // Moving the caravan time five hours back lets it run out on the next frame. The server is
        // then given a new refresh time and hero 5 for slot 0 to answer with.
        LocalGameData.CaravanData.CaravanTime = DateTime.UtcNow.AddHours(-5);
        EngineHost.RunFrames(1);
        Doc("caravan").BaseData["refreshedTime"] = DateTime.UtcNow.ToString("o");
        Doc("caravan").GetGSDataList("slots")[0].BaseData["heroID"] = 5L;
        Answer();

        // One request when loading, one when the caravan ran out.
        Assert.Equal(2, GameSparksServer.Requests.Count(x => x.Attributes.Values.Contains("caravan")));
        Assert.Equal("hero5", HeroSprite(0).spriteName);
        Assert.Equal("BellAnim", Bell);
        // The rebuilt caravan starts with 3 to 4 hours on its timer, depending on the seconds
        // passed.
        Assert.Matches("^0[34]:", caravan.view.TimeText.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EarlyCaravanByVideoElseForDiamondsByTheHoursLeft(bool canUseVideo)
    {
        Doc("caravan").BaseData["canUseVideo"] = canUseVideo;
        Open(1.5);
        var early = Kit.Get<UIButton>(caravan.controller, "btnEarlyCaravan");
        Click(early);
        Click(PopupButton("posBtn"));
        Answer(4);
        // When video can't be used, the first confirm sends no analytics event. The test opens the
        // early refresh again, clicks "negBtn" and then "posBtn" to pay with diamonds, which
        // brings the balance from 120 to 95.
        if (!canUseVideo)
        {
            Assert.Empty(FirebaseAnalytics.Events);
            Click(early);
            Click(PopupButton("negBtn"));
            Click(PopupButton("posBtn"));
            Answer(4);
        }

        Assert.Equal(canUseVideo ? "CARAVAN_REFRESH_VIDEO" : "CARAVAN_REFRESH_DIAMONDS", FirebaseAnalytics.Events.Single().name);
        Assert.Equal(canUseVideo ? 120 : 95, Doc("balance").GetLong("diamond"));
        Assert.Equal("BellAnim", Bell);
    }
}
