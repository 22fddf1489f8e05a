using System;
using System.IO;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Card prefabs, the card popups and the deck screen, wired as the editor would.</summary>
public static class DeckBuilders
{
    /// <summary>The sample player with card 7 (index 12); card prefabs 1-7 and popups.</summary>
    public static void LoadPlayer()
    {
        GameSparksServer.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "player.json"))
            .Replace("{ \"cardID\": 6 }", "{ \"cardID\": 6 }, { \"cardID\": 7 }"));
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
        LocalGameData.CurrencyData.FromGSData("balance", GameSparksServer.Document);
        LocalGameData.MetaData.Refresh();
        EngineHost.RunFrames(2);
        GameSparksServer.Requests.Clear();
        for (int id = 1; id <= 7; id++)
        {
            var card = Kit.Prefab<CardModel>("Cards/Card" + id);
            card.CardID = card.apCost = id;
            card.cardName = "Name" + id;
            card.rarity = id == 1 ? Rarity.Legendary : Rarity.Common;
        }
        var names = new[] { "None", "Damage", "Heal", "Shield" };
        var popup = Kit.Prefab<ShowCardDescription>("PopupModals/ShowCardDescription");
        popup.Set("cardEffectKeyNames", names).Set("cardEffectSpriteNames", names).Set("cardAttackTypeSpriteNames", new[] { "heal", "hit" })
            .Set("actionCard", CardIn(Parts<Transform>(popup, 1)[0].gameObject)).Set("targetSlots", Parts<UISprite>(popup, 6))
            .Set("cardEffectDescriptions", Parts<CardEffectDescription>(popup, 4).Select(Kit.Fill).ToArray())
            .Set("currencyIcons", Parts<Transform>(popup, 2).Select(x => x.gameObject).ToArray());
        foreach (var name in new[] { "PaymentConfirmation", "WarningPopup", "LoadingPopup" })
        {
            Kit.Prefab<PopupModal>("PopupModals/Show" + name);
        }
    }

    /// <summary>Loads the scene with a UI root, the sound manager and what build adds.</summary>
    public static void Open(string scene, Action build = null)
    {
        EngineHost.RegisterScene(scene, () =>
        {
            Kit.Make<UIRoot>();
            Kit.Make<SoundManager>();
            build?.Invoke();
        });
        SceneManager.LoadScene(scene);
        EngineHost.RunFrames(1);
    }

    /// <summary>Opens the scene "DeckScreen" and runs until its cards are built.</summary>
    public static DeckScreenManager OpenDeckScreen()
    {
        var card = CardIn(EngineHost.CreatePrefab("ActionCard")).gameObject;
        var deckCard = EngineHost.CreatePrefab("DeckCard");
        Array.ForEach(new[] { typeof(UIWidget), typeof(UIButton), typeof(BoxCollider), typeof(Animator) }, x => deckCard.AddComponent(x));
        Kit.Fill(deckCard.AddComponent<DeckCard>()).NewText.SetActive(false);
        DeckScreenManager m = null;
        Open("DeckScreen", () =>
        {
            m = Kit.Make<DeckScreenManager>();
            var go = m.gameObject;
            var view = Kit.Make<DeckScreenView>(null, go).Set("actionCardPrefab", card).Set("deckCardPrefab", deckCard);
            Kit.Get<UIInput>(view, "deckNameInput").label = Kit.Get<UILabel>(view, "deckName");
            var model = Kit.Make<DeckScreenModel>(null, go).Set("_cardDescriptionHandler", go.AddComponent<CardDescriptionHandler>());
            var tabs = Parts<UIToggle>(m, 6);
            Array.ForEach(tabs, x => x.group = 1);
            // Each slot sits in a holder: the controller reads the holder's sibling index.
            var slots = Parts<Transform>(Parts<Transform>(m, 1)[0], 10).Select(x => Parts<UIWidget>(x, 1)[0].gameObject.AddComponent<UIButton>().transform);
            var controller = Kit.Make<DeckScreenController>(null, go).Set("tabs", tabs).Set("slots", slots.ToArray());
            m.Set("_view", view).Set("_model", model).Set("_controller", controller);
        });
        EngineHost.RunFrames(1);
        return m;
    }

    /// <summary>An action card with its visual, level-up marker and legendary particle.</summary>
    public static ActionCard CardIn(GameObject go)
    {
        go.AddComponent<UIWidget>();
        go.AddComponent<BoxCollider>();
        var visual = EngineHost.CreatePrefab("Visual").AddComponent<ActionCardVisual>();
        visual.gameObject.AddComponent<UIWidget>();
        var particle = EngineHost.CreatePrefab("Particle");
        Parts<ParticleSystemRenderer>(particle.transform, 1);
        Kit.Fill(visual.Set("particleLegendary", particle)).Set("rankSprites", Parts<UISprite>(visual, 3));
        var levelUp = EngineHost.CreatePrefab("LevelUp");
        levelUp.AddComponent<UIWidget>();
        Kit.Fill(levelUp.AddComponent<CardLevelUpView>());
        return Kit.Fill(go.AddComponent<ActionCard>().Set("cardVisual", visual).Set("levelUpPrefab", levelUp));
    }

    static T[] Parts<T>(Component parent, int count) where T : Component
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(typeof(T).Name + i);
            go.transform.SetParent(parent.transform);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }).ToArray();
    }
}
