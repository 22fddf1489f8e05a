/// <summary>
/// Mood of the tutorial king portrait.
/// </summary>
public enum King
{
    Default,
    Happy,
    Sad,
    Surprised
}
