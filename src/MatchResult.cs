/// <summary>
/// How a match ended.
/// </summary>
public enum MatchResult
{
    Victory,
    Defeat,
    Draw,
    Timeout
}
