using UnityEngine;

/// <summary>
/// Definition of one hero, on each hero prefab under Resources/Heroes.
/// </summary>
public class HeroStats : MonoBehaviour
{
    public int heroID;
    public string heroName;
    public Rarity rarity;
    public Faction faction;
    public HeroAttackType attackType;
    public float attackValue;
    /// <summary>
    /// Seconds between attacks; 999 or more shows as no attack.
    /// </summary>
    public float attackDelay;
    public float HP;
    public float blockChance;
    public float criticalChance;
    public float criticalMultiplier;
    public string skill;
    public string description;
    public HeroAttack HeroAttack;
    public Resistence[] resistences;
    public int price;
}
