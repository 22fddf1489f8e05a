/// <summary>
/// Table mode: an online ranked match or the tutorial match against the computer.
/// </summary>
public enum GameMode
{
    RANKED,
    TRAINING
}
