/// <summary>
/// Holds shared read-only constants: store product IDs and prices, the game's store link, and IDs
/// passed to achievement unlocking. Other classes read them directly by name, and nothing here
/// changes at runtime.
/// </summary>
public class BatlURL {
    public static readonly string androidKey =
        "YOUR_ANDROID_LICENSE_PUBLIC_KEY";

    /// <summary>
    /// Indexes 0 to 5 are the fallback prices for the six diamond packs in StoreModal. Indexes 6 to
    /// 10 serve the promo combo packs, reached as pack index plus 6.
    /// </summary>
    public static readonly string[] defaultPrices = { "$ 0.99", "$ 4.99", "$ 9.99", "$ 19.99", "$ 49.99", "$ 99.99", "$ 0.99","$ 2.99", "$ 14.99", "$ 19.99", "$ 5.99" };

    public static readonly string productCommonHero = "com.batlgame.commonhero";
    public static readonly string productRareHero = "com.batlgame.rarehero";
    public static readonly string productUltraRareHero = "com.batlgame.ultrararehero";
    public static readonly string productLegendaryHero = "com.batlgame.legendaryhero";

    public static readonly int priceCommonHero = 100;
    public static readonly int priceRareHero = 250;
    public static readonly int priceUltraRareHero = 500;
    public static readonly int priceLegendaryHero = 2000;
    public static readonly string gameURL = "market://details?id=com.zaltelio.batlgame";

    /// <summary>
    /// VictoryShowdown.StartVictory unlocks the first-win ID on every victory, and the 10 and 50
    /// IDs only once MatchesWon reaches those counts.
    /// </summary>
    public static readonly string achievement_winFirst = "YOUR_ACHIEVEMENT_WIN_FIRST_ID";
    public static readonly string achievement_win10 = "YOUR_ACHIEVEMENT_WIN_10_ID";
    public static readonly string achievement_win50 = "YOUR_ACHIEVEMENT_WIN_50_ID";

    public static readonly string achievementRank10 = "YOUR_ACHIEVEMENT_RANK_10_ID";
    public static readonly string achievementRank20 = "YOUR_ACHIEVEMENT_RANK_20_ID";
    public static readonly string achievementRank30 = "YOUR_ACHIEVEMENT_RANK_30_ID";
    public static readonly string achievementRank40 = "YOUR_ACHIEVEMENT_RANK_40_ID";
    public static readonly string achievementRank50 = "YOUR_ACHIEVEMENT_RANK_50_ID";
}
