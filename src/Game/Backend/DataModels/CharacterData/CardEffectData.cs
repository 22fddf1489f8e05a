using System;

namespace Game.Backend.DataModels.CharacterData
{
    /// <summary>
    /// One effect of a card: its kind, base value, growth per level and per ten levels, and a condition key.
    /// </summary>
    [Serializable]
    public class CardEffectData
    {
        public CardEffects CardEffect;
        public float EffectValue;
        public float LevelAddition;
        public float LevelMultiplier;
        public int RankAddition;
        public string ConditionText;
    }
}
