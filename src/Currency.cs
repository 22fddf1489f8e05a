/// <summary>
/// What a price or reward is paid in.
/// </summary>
public enum Currency
{
    Gold,
    Diamond,
    HeroExp,
    Money
}
