using System;
using System.Collections.Generic;
using Game.Backend.DataModels;
using UnityEngine;

/// <summary>
/// The session's one instance of each backend data model, created on first use.
/// </summary>
public static class LocalGameData
{
    private static readonly Dictionary<Type, object> models = new Dictionary<Type, object>();

    static LocalGameData()
    {
        // An engine reset starts a new session, so the models are dropped and made again on next use.
        EngineHost.Resetting += models.Clear;
    }

    #region Properties

    public static AchievementsData AchievementsData { get { return Get<AchievementsData>(); } }
    public static BlacksmithData BlacksmithData { get { return Get<BlacksmithData>(); } }
    public static CaravanData CaravanData { get { return Get<CaravanData>(); } }
    public static CurrencyData CurrencyData { get { return Get<CurrencyData>(); } }
    public static DeckData DeckData { get { return Get<DeckData>(); } }
    public static GeneralData GeneralData { get { return Get<GeneralData>(); } }
    public static HeroData HeroData { get { return Get<HeroData>(); } }
    public static MetaData MetaData { get { return Get<MetaData>(); } }
    public static PersonalData PersonalData { get { return Get<PersonalData>(); } }
    public static RankingData RankingData { get { return Get<RankingData>(); } }
    public static VirtualGoodsData VirtualGoodsData { get { return Get<VirtualGoodsData>(); } }

    #endregion

    private static T Get<T>() where T : new()
    {
        object model;
        if (!models.TryGetValue(typeof(T), out model))
        {
            model = new T();
            models[typeof(T)] = model;
        }
        return (T)model;
    }
}
