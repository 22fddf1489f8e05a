using UnityEngine;

/// <summary>
/// Caravan state of the first play: the three offered heroes and which slots are open.
/// </summary>
public class CaravanModel : CaravanElement
{
    #region Variables

    [SerializeField] private HeroStats[] localHeroesStats = new HeroStats[3];
    [SerializeField] private bool[] isSlotsActive = new bool[3];

    public HeroStats[] LocalHeroesStats { get { return localHeroesStats; } }

    public bool[] IsSlotsActive
    {
        get { return isSlotsActive; }
        set { isSlotsActive = value; }
    }

    #endregion
}
