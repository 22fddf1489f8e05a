namespace Game.Backend.DataModels.CharacterData
{
    /// <summary>
    /// Whether a card hits or heals its targets.
    /// </summary>
    public enum AttackType
    {
        HIT,
        HEAL
    }
}
