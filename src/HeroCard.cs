using UnityEngine;

/// <summary>
/// Collection card for a hero. Progress uses the shared HeroExp currency, not a per-hero amount.
/// </summary>
public class HeroCard : Card
{
    public HeroStats CurrentHeroStats { get; private set; }
    [SerializeField]
    private HeroCardVisual heroCardVisual;
    private HeroCardVisual _heroCardVisual;
    public HeroCardVisual HeroCardVisual
    {
        get
        {
            if (_heroCardVisual == null)
            {
                _heroCardVisual = NGUITools.AddChild(cardContainer, heroCardVisual.gameObject).GetComponent<HeroCardVisual>();
            }

            return _heroCardVisual;
        }
    }

    /// <summary>
    /// Show the Card, with sprites and labels, at the level corresponding to the card's universal level.
    /// </summary>
    /// <param name="stats">Stats containing all infos of the card, like: rarity, name, sprite.</param>
    public void SetVisuals(HeroStats stats, bool isOwned = true)
    {
        CurrentHeroStats = stats;

        UpdateVisuals(false, isOwned);
    }

    public void UpdateVisuals(bool isLevelUpdate = true, bool isOwned = true)
    {
        int curLevel = LocalGameData.HeroData.GetCurrentLevel(CurrentHeroStats.heroID);

        BaseVisuals(CurrentHeroStats.rarity, LocalGameData.CurrencyData.HeroExp, LocalGameData.MetaData.HeroLevels[curLevel].HeroExp, isOwned);

        if (isLevelUpdate)
        {
            HeroCardVisual.UpdateLevel(curLevel);
        }
        else
        {
            HeroCardVisual.SetVisuals(CurrentHeroStats, isOwned, curLevel);
            // The card is anchored to its parent only on a full set; level-only updates leave the
            // layout alone.
            gameObject.GetComponent<UIWidget>().SetAnchor(transform.parent);
        }
    }
}
