using System.Linq;
using com.zaltelio.standards;
using GameSparks.Core;
using UnityEngine;

/// <summary>The player's deck and forges with the blacksmith's popups; the blacksmith screen.</summary>
public static class BlacksmithBuilders
{
    /// <summary>
    /// Four colours, one for each booster type.
    /// </summary>
    public static readonly Color[] Colors = { Color.red, Color.green, Color.blue, Color.white };

    static GameObject[] Gos(int n) => Enumerable.Range(0, n).Select(i => new GameObject("part" + i)).ToArray();

    static T[] Parts<T>(int n) where T : Component => Gos(n).Select(g => g.AddComponent<T>()).ToArray();

    static GameObject Prefab<T>(string path) where T : Component
    {
        var prefab = Kit.Prefab<T>(path).gameObject;
        prefab.AddComponent<UIWidget>();
        return prefab;
    }

    /// <summary>
    /// A collect slot: a button holding a child ActionCard that shares the given visual. Each needs
    /// its own collider to take clicks.
    /// </summary>
    static GameObject CollectCard(UIWidget parent, ActionCardVisual visual)
    {
        var go = Kit.Make<UIButton>("collect", parent.gameObject).gameObject;
        go.AddComponent<Animator>();
        go.AddComponent<UISprite>();
        go.AddComponent<BoxCollider>();
        Kit.Make<ActionCard>("card", go).Set("cardVisual", visual).gameObject.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>Loads the player's balance, deck and forges; registers the popups and these cards.</summary>
    public static void Player(params int[] cards)
    {
        LocalGameData.MetaData.Refresh();
        EngineHost.RunFrames(2);
        LocalGameData.CurrencyData.FromGSData("balance", GameSparksServer.Document);
        LocalGameData.DeckData.FromGSData("deck", GameSparksServer.Document);
        LocalGameData.BlacksmithData.FromGSData("blacksmith", GameSparksServer.Document);
        GamePlatform.Init("");
        AdsController.Init();
        Kit.Prefab<PopupModal>("PopupModals/ShowPaymentConfirmation");
        Kit.Prefab<UIWidget>("PopupModals/ShowLoadingPopup");
        foreach (int id in cards)
        {
            var card = Kit.Prefab<CardModel>("Cards/Card" + id);
            card.CardID = id;
            // Rarity cycles with the ID, so IDs 1 and 5 share rarity 0.
            card.rarity = (Rarity)((id - 1) % 4);
        }
    }

    /// <summary>The blacksmith screen as the editor lays it out.</summary>
    public static BlacksmithManager Smithy()
    {
        Kit.Make<UIRoot>();
        Kit.Make<SoundManager>();
        var visual = Prefab<ActionCardVisual>("CardVisual").GetComponent<ActionCardVisual>().Set("rankSprites", Parts<UISprite>(3));
        BlacksmithManager m = null;
        EngineHost.Build(() =>
        {
            // Forge parts come in fours but unlock particles in threes.
            var view = Kit.Make<BlacksmithView>().Set("forgePrefab", Prefab<ForgeObj>("Forge")).Set("forgeAnims", Gos(4))
                .Set("smithAlerts", Gos(4)).Set("smithLocks", Gos(4)).Set("smithTimeLabels", Parts<UILabel>(4))
                .Set("unlockParticles", Parts<ParticleSystem>(3).Select(p => p.gameObject).ToArray());
            var booster = Kit.Make<CardBoosterViewController>().Set("boosterTypesButtons", Parts<UIButton>(4))
                .Set("boosterTypePrices", Parts<UILabel>(2)).Set("boosterDetailsPrices", Parts<UILabel>(2))
                .Set("smiths", Gos(4)).Set("priceTypes", Gos(4)).Set("cardPacks", Gos(2))
                .Set("glowColors", Colors).Set("titleColors", Colors).Set("boosterColors", Colors);
            // All five collect cards hang from one row widget and share one card visual.
            var row = new GameObject("cards").AddComponent<UIWidget>();
            var collect = Kit.Make<CardCollectViewController>()
                .Set("collectCards", Enumerable.Range(0, 5).Select(i => CollectCard(row, visual)).ToArray())
                .Set("collectParticles", Gos(4)).Set("cardPacks", Gos(2)).Set("cardsGlows", Parts<UISprite>(5))
                .Set("cardSounds", Enumerable.Range(0, 4).Select(i => AudioClip.Create("s" + i)).ToArray()).Set("glowColors", Colors);
            // The collect close button starts hidden.
            collect.CloseCollectButton.gameObject.SetActive(false);
            m = Kit.Make<BlacksmithManager>().Set("_model", Kit.Make<BlacksmithModel>()).Set("_view", view)
                .Set("_controller", Kit.Make<BlacksmithController>().Set("smithButtons", Parts<UIButton>(4)))
                .Set("_cardBoosterVC", booster).Set("_cardCollectVC", collect)
                .Set("_cardSellVC", Kit.Make<CardSellViewController>().Set("upgradePrefab", Prefab<UpgradeCard>("UpgradeCard")));
        });
        return m;
    }
}
