using System;

/// <summary>
/// A hero's attack pattern: the steps it performs in order.
/// </summary>
[Serializable]
public class HeroAttack
{
    public enum AttackType
    {
        HIT,
        HEAL
    }

    /// <summary>
    /// One step: hit or heal, its modifier, and the factor and addend applied to the attack value.
    /// </summary>
    [Serializable]
    public class AttackOrder
    {
        public AttackType type;
        public Modifier modifier;
        public float valueMultiplier = 1f;
        public float valueModifier;
    }

    public AttackOrder[] attackOrder;
}
