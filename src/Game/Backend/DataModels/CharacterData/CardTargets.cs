namespace Game.Backend.DataModels.CharacterData
{
    /// <summary>
    /// Which enemy board slots a card reaches.
    /// </summary>
    public enum CardTargets
    {
        All,
        FrontRow,
        FrontSingle,
        BackRow,
        BackSingle,
        None
    }
}
