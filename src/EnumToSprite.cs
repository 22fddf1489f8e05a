/// <summary>
/// Sprite-name fragments for the card and hero enums, e.g. rarity "ultrarare" for "frame_ultrarare".
/// </summary>
public static class EnumToSprite
{
    public static string RaritySpriteName(Rarity rarity)
    {
        return rarity.ToString().ToLowerInvariant();
    }

    public static string CardAttackTypeSpriteName(CardAttackType attackType)
    {
        return attackType.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// Ranged-only heroes share the ranged icon.
    /// </summary>
    public static string HeroAttackTypeSpriteName(HeroAttackType attackType)
    {
        return attackType == HeroAttackType.ONLY_RANGED ? "ranged" : attackType.ToString().ToLowerInvariant();
    }

    /// <summary>
    /// The faction flag, e.g. "faction_blue".
    /// </summary>
    public static string FactionSpriteName(Faction faction)
    {
        return "faction_" + faction.ToString().ToLowerInvariant();
    }
}
