/// <summary>
/// Card and hero rarity; the order indexes the per-rarity metadata and effects.
/// </summary>
public enum Rarity
{
    Common,
    Rare,
    UltraRare,
    Legendary
}
