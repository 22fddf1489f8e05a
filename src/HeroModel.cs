using UnityEngine;

/// <summary>
/// Match hero: which hero, its board slot, level and owner.
/// </summary>
public class HeroModel : MonoBehaviour
{
    public int heroID;
    public int SlotID;
    public int Level;
    public bool isHuman;
    public HeroSlot slot;

    public void SetHeroModel(int heroID, bool isHuman)
    {
    }
}
