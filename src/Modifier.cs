/// <summary>
/// Attack or resistance modifier; names other than NONE are localization keys.
/// </summary>
public enum Modifier
{
    NONE
}
