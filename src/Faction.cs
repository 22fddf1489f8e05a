/// <summary>
/// Player and hero faction; the order indexes the faction colours.
/// </summary>
public enum Faction
{
    YELLOW,
    RED,
    GREEN,
    PURPLE,
    BLUE,
    NEUTRAL
}
