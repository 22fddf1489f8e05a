using System.Collections.Generic;
using System.Linq;
using Game.Backend.DataModels.CharacterData;
using GameSparks.Core;
using UnityEngine;
using Xunit;

public class DeckScreenTests : GameTest
{
    public DeckScreenTests()
    {
        // Every test starts from the loaded player deck.
        DeckBuilders.LoadPlayer();
    }

    static DeckCard InGrid(DeckScreenManager m, int id) => m.model.CardsGrid.GetComponentsInChildren<DeckCard>().First(x => x.CardID == id);

    static T InSlot<T>(DeckScreenManager m, int slot) => Kit.Get<Transform[]>(m.controller, "slots")[slot].GetComponentInChildren<T>();

    static string Label(object owner, string field) => Kit.Get<UILabel>(owner, field).text;

    static string[] Infos(DeckScreenManager m) => new[] { Label(m.view, "deckName"), Label(m.view, "cardsAmount"), Label(m.view, "manaCost") };

    /// <summary>
    /// One string per request of that event: its attribute values joined with commas.
    /// </summary>
    static IEnumerable<string> Sent(string key) => GameSparksServer.Requests.Where(x => x.EventKey == key).Select(x => string.Join(",", x.Attributes.Values));

    /// <summary>
    /// Edits the first entry of a deck list, then reparses so the model sees the change.
    /// </summary>
    static void SetDeck(string list, string key, object value)
    {
        Doc("deck").GetGSDataList(list)[0].BaseData[key] = value;
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
    }

    static ShowCardDescription Popup(string scene = "Tavern")
    {
        DeckBuilders.Open(scene);
        Modals.ShowCardDescription(CachedResources.GetCachedCards()[1]);
        return Modals.Instance.CardDescriptionPopup.GetComponent<ShowCardDescription>();
    }

    static ActionCard Card()
    {
        DeckBuilders.Open("Tavern");
        var card = DeckBuilders.CardIn(new GameObject());
        card.SetVisuals(CachedResources.GetCachedCards()[1]);
        return card;
    }

    /// <summary>
    /// One digit per part, 1 when active: "0100" means only the second part is shown.
    /// </summary>
    static string Shown(IEnumerable<Component> parts) => string.Concat(parts.Select(x => x.gameObject.activeSelf ? 1 : 0));

    [Fact]
    public void OpeningShowsTheDeckClicksFillItLeavingSavesIt()
    {
        // Card 7 is flagged new. Opening shows its marker and empties the list.
        LocalSaveData.LocalData.NewCardsID = new List<int> { 7 };
        var m = DeckBuilders.OpenDeckScreen();
        Assert.Equal(11, m.model.AllDeckCards.Count);
        Assert.True(InGrid(m, 7).NewText.activeSelf);
        Assert.Empty(LocalSaveData.LocalData.NewCardsID);
        Assert.True(Kit.Get<UIToggle[]>(m.controller, "tabs")[0].value);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, Enumerable.Range(0, 6).Select(i => InSlot<DeckCard>(m, i).CardID));
        // Six of ten cards are in the deck. "3" is the number of card 1 copies still in the grid.
        Assert.Equal(new[] { "Vanguard", "6/10", "2.1", "3" }, Infos(m).Append(Label(InGrid(m, 1), "amountLabel")));

        // Three copies of card 1 and one of card 2 fill the deck to ten. Their indexes are
        // appended in click order after the existing six.
        foreach (var id in new[] { 1, 1, 1, 2 })
        {
            Click(InGrid(m, id));
        }
        // Leaving with a full deck saves it, selects deck 0 and returns to MainScreen.
        m.controller.ExitCheck();
        Answer();

        Assert.Equal(new[] { 0, 6, 8, 9, 10, 11, 1, 2, 3, 7 }, Doc("deck").GetGSDataList("decks")[0].GetIntList("cardData"));
        Assert.Equal("0", Sent("UPDATE_SELECTED_DECK").Single());
        Assert.Equal("MainScreen", SceneLoader.levelLoaderScene);
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void FullDeckSwapsACopyIntoAClickedSlotOrCancels()
    {
        // The deck is already full. Clicking a grid card shakes the last slot instead of adding
        // it, and a slot click after clicking outside changes nothing.
        SetDeck("decks", "cardData", new List<object> { 0, 6, 8, 9, 10, 11, 1, 2, 7, 12 });
        var m = DeckBuilders.OpenDeckScreen();
        var slots = Kit.Get<Transform[]>(m.controller, "slots");
        Click(InGrid(m, 1));
        Assert.Equal("CardShake", InSlot<Animator>(m, 9).LastPlayedState);
        m.controller.OnClickedOutside();
        Click(slots[9]);
        Assert.Equal(7, InSlot<DeckCard>(m, 9).CardID);

        Click(InGrid(m, 1));
        Assert.Single(m.model.SelectedGrid.GetChildList());
        Click(slots[0]);
        // Only slot 9 changes: its entry 12 (card 7) becomes index 3, a copy of card 1, and card 7
        // is back in the grid once.
        Click(slots[9]);

        Assert.Equal(new[] { 0, 6, 8, 9, 10, 11, 1, 2, 7, 3 }, LocalGameData.DeckData.Decks[0].cardsIndex);
        Assert.Equal("1", Label(InGrid(m, 7), "amountLabel"));
    }

    [Fact]
    public void RenameAndLeaveSendChangesAndMayGoToArena()
    {
        var m = DeckBuilders.OpenDeckScreen();
        var tabs = Kit.Get<UIToggle[]>(m.controller, "tabs");
        var input = Kit.Get<UIInput>(m.view, "deckNameInput");
        // Leaving with an incomplete deck is refused with the CompleteDeck popup.
        m.controller.ExitCheck();
        Assert.Equal("CompleteDeck", Modals.Instance.currentPopupModal.GetBodyText());
        Click(Kit.Get<UIButton>(m.view, "editBtn"));
        // An empty name is not sent.
        input.value = "";
        input.Submit();
        Assert.Empty(GameSparksServer.Requests);
        input.value = "Elite";
        input.Submit();
        Answer();
        Assert.Equal("0,Elite", Sent("SET_DECK_NAME").Single());

        Click(tabs[1]);
        Assert.Equal(new[] { "Deck 2", "2/10", "0.3" }, Infos(m));
        Click(InGrid(m, 3));
        Click(tabs[0]);
        foreach (var id in new[] { 1, 1, 1, 7 })
        {
            Click(InGrid(m, id));
        }
        SceneHandler.Instance.CanReturnToArena = true;
        var allCards = Doc("deck").BaseData["allCards"];
        // With allCards emptied, leaving closes the loading popup and does not reach Gameplay.
        // Once it is restored, both edited decks are sent and the arena flag is cleared.
        Doc("deck").BaseData["allCards"] = new List<object>();
        m.controller.ExitCheck();
        Answer();
        Assert.False(Kit.Get<GameObject>(Modals.Instance, "_loadingPopup").activeSelf);
        Assert.NotEqual("Gameplay", SceneLoader.levelLoaderScene);
        Doc("deck").BaseData["allCards"] = allCards;
        GameSparksServer.Requests.Clear();
        m.controller.ExitCheck();
        Answer();

        Assert.Equal(new[] { "0", "1" }, Sent("UPDATE_DECK_INDEXES").Select(x => x.Split(',')[0]).Distinct());
        Assert.Equal("Gameplay", SceneLoader.levelLoaderScene);
        Assert.False(SceneHandler.Instance.CanReturnToArena);
    }

    [Fact]
    public void InfoButtonOpensPopupWhosePaidUpgradeRefreshesCopies()
    {
        var m = DeckBuilders.OpenDeckScreen();
        var card = InSlot<ActionCard>(m, 0);
        Click(card);
        // Selecting another card hides the first card's info icon. The icon shows again only when
        // that card is selected again.
        Click(InSlot<ActionCard>(m, 1));
        Assert.False(card.CardVisual.InfoIcon.activeSelf);
        Click(card);
        Click(card.CardVisual.InfoIcon.GetComponent<UIButton>());
        EngineHost.RunFrames(1);
        var popup = Modals.Instance.CardDescriptionPopup.GetComponent<ShowCardDescription>();
        Assert.Equal(new[] { "Name1", "200" }, new[] { Label(popup, "cardName"), Label(popup, "upgradeLabel") });

        // With no gold, the upgrade fails: the loading popup closes and the card popup stays open.
        Doc("balance").BaseData["gold"] = 0L;
        Click(Kit.Get<UIButton>(popup, "upgradeButton"));
        Click(Kit.Get<UIButton>(Modals.Instance.currentPopupModal, "posBtn"));
        Answer();
        Assert.False(Kit.Get<GameObject>(Modals.Instance, "_loadingPopup").activeSelf);
        Assert.True(popup.gameObject.activeSelf);

        Doc("balance").BaseData["gold"] = 2500L;
        Click(Kit.Get<UIButton>(popup, "upgradeButton"));
        Click(Kit.Get<UIButton>(Modals.Instance.currentPopupModal, "posBtn"));
        Answer();

        // 2500 - 200 = 2300. Every active copy of card 1 shows the new level.
        Assert.Equal(2300, LocalGameData.CurrencyData.Gold);
        Assert.Equal(new[] { "Level 3", "Level 3" }, m.model.AllDeckCards.Where(x => x.CardID == 1 && x.gameObject.activeSelf)
            .Select(x => Label(x.GetComponentInChildren<ActionCardVisual>(), "levelLabel")));
    }

    /// <summary>
    /// Level 0 costs 100 gold with the gold icon; level 10 costs 60 with the second icon.
    /// </summary>
    [Theory]
    [InlineData(0, "100", "10")]
    [InlineData(10, "60", "01")]
    public void UpgradeCostsGoldButDiamondsAtEveryTenthLevel(int level, string price, string icons)
    {
        SetDeck("levels", "level", level);
        var popup = Popup();
        Assert.Equal(price, Label(popup, "upgradeLabel"));
        Assert.Equal(icons, Shown(Kit.Get<GameObject[]>(popup, "currencyIcons").Select(x => x.transform)));
    }

    [Theory]
    [InlineData(CardTargets.All, AttackType.HIT, "111111hit")]
    [InlineData(CardTargets.FrontSingle, AttackType.HEAL, "010000heal")]
    public void PopupShowsEffectsForTheLevelAndTargetsOfThePattern(CardTargets target, AttackType type, string slots)
    {
        // Only the second effect row shows. At level 3 its value reads 31, followed by the
        // condition text.
        SetDeck("levels", "level", 3);
        var model = CachedResources.GetCachedCards()[1];
        model.cardTarget = target;
        model.targetAttackType = type;
        model.cardEffectDatas = new[] { new CardEffectData(),
            new CardEffectData { CardEffect = CardEffects.Heal, EffectValue = 10, LevelMultiplier = 0.5f, LevelAddition = 3, ConditionText = "Turn" } };
        var popup = Popup();
        var effects = Kit.Get<CardEffectDescription[]>(popup, "cardEffectDescriptions");
        Assert.Equal(new[] { "0100", "31 Turn" }, new[] { Shown(effects), Label(effects[1], "effectValue") });
        var targets = Kit.Get<UISprite[]>(popup, "targetSlots");
        // All lights the six target slots and FrontSingle only the second. The sprite is named
        // after the attack type.
        Assert.Equal(slots, Shown(targets) + targets[0].spriteName);
    }

    [Fact]
    public void DeckCardsShowProgressLevelMarkerAndParticles()
    {
        var m = DeckBuilders.OpenDeckScreen();
        ActionCard legendary = InSlot<ActionCard>(m, 0), common = InSlot<ActionCard>(m, 1);
        // The legendary card is past its need (2/1) and alone gets the level-up marker and
        // particles.
        Assert.Equal(new[] { "2/1", "0/4", "Level 2" }, new[] { Label(legendary, "progressLabel"), Label(common, "progressLabel"), Label(legendary.CardVisual, "levelLabel") });
        Assert.Null(common.GetComponentInChildren<CardLevelUpView>());
        Assert.NotNull(legendary.GetComponentInChildren<ParticleSystemRenderer>());

        var marker = legendary.GetComponentInChildren<CardLevelUpView>();
        // After 110 frames the border ping-pongs and the arrow texture has scrolled down.
        EngineHost.RunFrames(110);
        Assert.Equal(UITweener.Style.PingPong, Kit.Get<UISprite>(marker, "borderSprite").GetComponent<TweenAlpha>().style);
        Assert.InRange(Kit.Get<UITexture>(marker, "arrowTexture").uvRect.y, -0.2f, -0.05f);
    }

    /// <summary>
    /// At level 9 the ultra-rare needs 10 and gets its first full star.
    /// </summary>
    [Theory]
    [InlineData(Rarity.Legendary, 2, "2/2", 0)]
    [InlineData(Rarity.UltraRare, 8, "2/9", 0)]
    [InlineData(Rarity.UltraRare, 9, "2/10", 1)]
    public void ProgressByLevelAndRarityAndStarsFromLevelTen(Rarity rarity, int level, string progress, int stars)
    {
        SetDeck("levels", "level", level);
        CachedResources.GetCachedCards()[1].rarity = rarity;
        var card = Card();
        Assert.Equal(progress, Label(card, "progressLabel"));
        Assert.Equal(rarity == Rarity.Legendary, card.CanUpgrade);
        Assert.Equal(stars, Kit.Get<UISprite[]>(card.CardVisual, "rankSprites").Count(x => x.spriteName == "star_full"));
    }

    [Fact]
    public void MarkerAndParticleFollowTheCardAndScene()
    {
        // In the Blacksmith scene the popup has no upgrade button or marker, and its particles
        // sort at 7.
        var popup = Popup("Blacksmith");
        Assert.False(Kit.Get<UIButton>(popup, "upgradeButton").gameObject.activeSelf);
        Assert.Equal(7, popup.GetComponentInChildren<ParticleSystemRenderer>().sortingOrder);
        Assert.Null(popup.GetComponentInChildren<CardLevelUpView>());
        var card = Card();
        Assert.NotNull(card.GetComponentInChildren<CardLevelUpView>());
        SetDeck("levels", "level", 4);
        CachedResources.GetCachedCards()[1].rarity = Rarity.Rare;
        // SetVisuals rebuilds from the current level and rarity, so a rare at level 4 loses the
        // marker and particles.
        card.SetVisuals(card.CurrentCardModel);
        Assert.Null(card.GetComponentInChildren<CardLevelUpView>());
        Assert.Null(card.GetComponentInChildren<ParticleSystemRenderer>());
    }
}
