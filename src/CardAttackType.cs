/// <summary>
/// Weapon style of an action card, shown as its weapon icon.
/// </summary>
public enum CardAttackType
{
    MELEE,
    RANGED,
    SPECIAL
}
