using System;
using System.Linq;
using GameSparks.Core;
using UnityEngine;

/// <summary>The player with heroes 1-10 and the popups; the caravan and tavern screens.</summary>
public static class HeroBuilders
{
    // Registers the heroes (all with the same stats) and popups, then loads the player, the caravan refreshed
    // this many hours ago.
    public static void Player(double caravanAge = 0, params int[] extraHeroes)
    {
        foreach (int id in Enumerable.Range(1, 10).Concat(extraHeroes))
        {
            var h = Kit.Prefab<HeroStats>("Heroes/Hero" + id);
            h.heroID = id;
            h.rarity = (Rarity)(id % 4);
            h.faction = (Faction)(id % 6);
            h.price = 100 * id;
            h.HP = 50;
            h.attackValue = 20;
            h.blockChance = 10;
            h.criticalChance = 5;
            h.criticalMultiplier = 150;
            h.attackDelay = 999;
            h.HeroAttack = new HeroAttack { attackOrder = new[] { new HeroAttack.AttackOrder { modifier = (Modifier)1, valueMultiplier = 1.5f, valueModifier = 2 }, new HeroAttack.AttackOrder() } };
            h.resistences = new[] { new Resistence { reduction = 0.75f }, new Resistence { reduction = 1.25f }, new Resistence() };
        }
        Kit.Make<UIRoot>();
        Kit.Make<SoundManager>();
        Kit.Prefab<PopupModal>("PopupModals/ShowPaymentConfirmation");
        Kit.Prefab<PopupModal>("PopupModals/ShowCoinVideoPopup");
        Kit.Prefab<UIWidget>("PopupModals/ShowLoadingPopup");
        GameSparksServer.Document.GetGSData("caravan").BaseData["refreshedTime"] = DateTime.UtcNow.AddHours(-caravanAge).ToString("o");
        LocalGameData.MetaData.Refresh();
        LocalGameData.CurrencyData.Refresh();
        LocalGameData.HeroData.Refresh();
        LocalGameData.CaravanData.Refresh();
        EngineHost.RunFrames(2);
    }

    public static string Text(object owner, string label) => Kit.Get<UILabel>(owner, label).text;

    public static UIButton PopupButton(string name) => Kit.Get<UIButton>(Modals.Instance.currentPopupModal, name);

    public static CaravanManager Caravan()
    {
        var m = Kit.Make<CaravanManager>("Caravan");
        var view = Kit.Make<CaravanView>("View", m.gameObject);
        var controller = Kit.Make<CaravanController>("Controller", m.gameObject).Set("chestID", 999);
        m.Set("_model", Kit.Make<CaravanModel>("Model", m.gameObject)).Set("_view", view).Set("_controller", controller);
        var grid = Kit.Get<UIScrollView>(view, "sView").gameObject;
        view.Set("grid", grid.AddComponent<UIGrid>());
        grid.AddComponent<SVResizeItems>();
        Array.ForEach(Many<UIButton>(view, "heroesSlot", 3, grid), x => x.gameObject.AddComponent<UIWidget>());
        Array.ForEach(Many<Transform>(view, "coins", 10), x => x.gameObject.SetActive(false));
        Many<GameObject>(view, "hireParticles", 4);
        Kit.Get<GameObject>(view, "heroContainer").AddComponent<UIWidget>();
        var chest = EngineHost.CreatePrefab("Chest");
        chest.AddComponent<UISprite>().spriteName = "baus1";
        view.Set("chestPrefab", chest).Set("heroCardPrefab", CardVisual().gameObject).Set("heroDescription", Description(view));
        return m;
    }

    public static TavernController Tavern()
    {
        var c = Kit.Make<TavernController>("Tavern");
        c.gameObject.AddComponent<TavernManager>().Set("_controller", c);
        var card = EngineHost.CreatePrefab("HeroCard");
        card.AddComponent<UIWidget>();
        card.AddComponent<UIButton>();
        Kit.Fill(card.AddComponent<HeroCard>()).Set("heroCardVisual", CardVisual());
        var colours = Enumerable.Range(0, 6).Select(i => new Color(i, 0, 0)).ToArray();
        Array.ForEach(Many<GameObject>(c, "surfaces", 6), x => x.AddComponent<UIButton>());
        Many<UIButton>(c, "factionButtons", 6);
        return c.Set("heroCardPrefab", card).Set("chestID", 999).Set("heroDescription", Description(c))
            .Set("factionDescription", Kit.Make<FactionDescriptionHandler>("Faction", c.gameObject).Set("factionColors", colours));
    }

    static HeroDescriptionHandler Description(Component parent)
    {
        var d = Kit.Make<HeroDescriptionHandler>("HeroDescription", parent.gameObject);
        Kit.Make<UILabel>("Label", Kit.Get<UIButton>(d, "buyButton").gameObject);
        Many<UILabel>(d, "resistenceTitles", 3);
        Many<UILabel>(d, "resistenceValues", 3);
        Many<GameObject>(d, "currencyIcons", 2);
        return d.Set("currencyColors", new[] { Color.red, Color.green }).Set("panelHeroInfo", d.gameObject);
    }

    static HeroCardVisual CardVisual()
    {
        var go = EngineHost.CreatePrefab("HeroCardVisual");
        go.AddComponent<UIWidget>();
        var v = go.AddComponent<HeroCardVisual>();
        Many<UISprite>(v, "rankSprites", 3);
        Kit.Fill(v);
        Kit.Get<GameObject>(v, "goldPriceGo").SetActive(false);
        Kit.Get<GameObject>(v, "diamondPriceGo").SetActive(false);
        return v;
    }

    // The array field gets that many new children (of parent, else of the owner) holding T.
    static T[] Many<T>(Component owner, string field, int count, GameObject parent = null) where T : class
    {
        var parts = Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject(field + i);
            go.transform.SetParent((parent ?? owner.gameObject).transform);
            return go as T ?? (T)(object)(go.GetComponent(typeof(T)) ?? go.AddComponent(typeof(T)));
        }).ToArray();
        owner.Set(field, parts);
        return parts;
    }
}
