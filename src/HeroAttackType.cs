/// <summary>
/// How a hero attacks.
/// </summary>
public enum HeroAttackType
{
    MELEE,
    RANGED,
    ONLY_RANGED,
    SPECIAL,
    NONE
}
