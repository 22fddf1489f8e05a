using UnityEngine;

/// <summary>
/// Board slot of a match hero, with its life bar.
/// </summary>
public class HeroSlot : MonoBehaviour
{
    public void UpdateLifeBar()
    {
    }
}
