using UnityEngine;

/// <summary>
/// Match hero: which hero, its board slot, level and owner, and its stats for that level.
/// </summary>
public class HeroModel : MonoBehaviour
{
    #region Variables

    public int heroID;
    public int SlotID;
    public int Level;
    public bool isHuman;
    public HeroSlot slot;

    [SerializeField] private int maxHealth;
    [SerializeField] private int health;
    [SerializeField] private int attack;

    public int MaxHealth { get { return maxHealth; } }

    public int Health { get { return health; } }

    public int Attack { get { return attack; } }

    #endregion

    #region Public Methods

    /// <summary>
    /// Takes the hero's stats for its level: the player's own level for a human hero, the level
    /// already set for the AI's. Each level adds ten percent of the base HP and attack, floored.
    /// </summary>
    public void SetHeroModel(int heroID, bool isHuman)
    {
        this.heroID = heroID;
        this.isHuman = isHuman;

        if (isHuman)
        {
            Level = LocalGameData.HeroData.GetCurrentLevel(heroID);
        }

        HeroStats stats = CachedResources.GetCachedHeroes()[heroID];
        maxHealth = Mathf.FloorToInt(stats.HP * (1f + (Level / 10f)));
        attack = Mathf.FloorToInt(stats.attackValue * (1f + (Level / 10f)));
        health = maxHealth;
    }

    #endregion
}
