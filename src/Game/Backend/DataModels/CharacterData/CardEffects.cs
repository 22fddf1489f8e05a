namespace Game.Backend.DataModels.CharacterData
{
    /// <summary>
    /// What a card effect does; the value indexes the effect sprite and key arrays of ShowCardDescription.
    /// </summary>
    public enum CardEffects
    {
        None,
        Damage,
        Heal,
        Shield
    }
}
