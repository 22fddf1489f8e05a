using UnityEngine;

/// <summary>
/// Match hero view.
/// </summary>
public class HeroController : MonoBehaviour
{
    public void SetHeroToSlot(int slot, bool isHuman)
    {
    }

    /// <summary>
    /// Plays the hero's entrance.
    /// </summary>
    public void HeroAppearence()
    {
    }
}
