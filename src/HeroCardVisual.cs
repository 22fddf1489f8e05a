/*
 * Renders a hero card from HeroStats: faction, a portrait named from the hero id, rarity frame,
 * attack icon, level with up to three stars, and a price. Owned cards show stars, while unowned
 * cards are tinted grey and show a diamond price chosen by rarity. Callers can also show a gold
 * price through GoldPrice. Whichever price setter ran last becomes the price object that
 * ShowHidePrice toggles, and stars are shown exactly when the price is hidden.
 */
using UnityEngine;

public class HeroCardVisual : MonoBehaviour
{
    [SerializeField]
    private UISprite factionSprite;
    [SerializeField]
    private UISprite heroSprite;
    [SerializeField]
    private UISprite frameSprite;
    [SerializeField]
    private UISprite atkIconSprite;
    public UISprite AtkIcon { get { return atkIconSprite; } }
    [SerializeField]
    private UISprite[] rankSprites;
    [SerializeField]
    private UILabel levelLabel;
    #region PurchaseInfo
    [SerializeField]
    private GameObject goldPriceGo;
    [SerializeField]
    private UILabel goldPriceLabel;
    [SerializeField]
    private GameObject diamondPriceGo;
    [SerializeField]
    private UILabel diamondPriceLabel;
    /// <summary>
    /// Null until a price setter runs; until then, ShowHidePrice only switches the stars.
    /// </summary>
    private GameObject _currentPriceGo;
    public int GoldPrice
    {
        set
        {
            goldPriceLabel.text = value.ToString();
            goldPriceGo.SetActive(true);
            _currentPriceGo = goldPriceGo;
        }
    }
    private int DiamondPrice
    {
        set
        {
            diamondPriceLabel.text = value.ToString();
            diamondPriceGo.SetActive(true);
            _currentPriceGo = diamondPriceGo;
        }
    }
    [SerializeField]
    private string _starFullSpriteName = "star_full";
    [SerializeField]
    private string _starEmptySpriteName = "star_empty";
    #endregion

    /// <summary>
    /// Used to Show the Hero Card with sprites, and labels.
    /// </summary>
    /// <param name="stats">Stats containing all infos of the card, like: rarity, name, sprite.</param>
    public void SetVisuals(HeroStats stats, bool isOwned, int curLevel)
    {
        string rarityName = EnumToSprite.RaritySpriteName(stats.rarity);
        string attackTypeName = EnumToSprite.HeroAttackTypeSpriteName(stats.attackType);

        factionSprite.spriteName = EnumToSprite.FactionSpriteName(stats.faction);
        heroSprite.spriteName = "hero" + stats.heroID;
        frameSprite.spriteName = "frame_" + rarityName;
        atkIconSprite.spriteName = attackTypeName + "_" + rarityName;

        UpdateLevel(curLevel);

        // Runs before DiamondPrice is set, so on a fresh unowned card it only hides the stars, and
        // the diamond setter then shows its price.
        ShowHidePrice(!isOwned);

        if (!isOwned)
        {
            foreach (var item in gameObject.GetComponentsInChildren<UISprite>())
            {
                item.color = Color.gray;
            }

            // A rarity outside these four sets no price.
            switch (stats.rarity)
            {
                case Rarity.Common:
                    DiamondPrice = BatlURL.priceCommonHero;
                    break;
                case Rarity.Rare:
                    DiamondPrice = BatlURL.priceRareHero;
                    break;
                case Rarity.UltraRare:
                    DiamondPrice = BatlURL.priceUltraRareHero;
                    break;
                case Rarity.Legendary:
                    DiamondPrice = BatlURL.priceLegendaryHero;
                    break;
            }
        }

        gameObject.GetComponent<UIWidget>().SetAnchor(transform.parent);
    }

    public void UpdateLevel(int curLevel)
    {
        // Stored levels start at 0 and are shown from 1, with stars filling at shown levels 10, 20
        // and 30. A stored 9 therefore shows "Level 10" with one star.
        curLevel += 1;
        levelLabel.text = LocalizationManager.GetKeys(LangKeys.Level) + " " + curLevel;

        rankSprites[0].spriteName = curLevel >= 10 ? _starFullSpriteName : _starEmptySpriteName;
        rankSprites[1].spriteName = curLevel >= 20 ? _starFullSpriteName : _starEmptySpriteName;
        rankSprites[2].spriteName = curLevel >= 30 ? _starFullSpriteName : _starEmptySpriteName;
    }

    public void ShowHidePrice(bool enable)
    {
        if (_currentPriceGo) _currentPriceGo.SetActive(enable);

        foreach (var item in rankSprites)
        {
            // Stars and price are mutually exclusive: showing the price hides every rank star.
            item.gameObject.SetActive(!enable);
        }
    }
}
