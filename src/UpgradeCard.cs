using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Row of the blacksmith card list.
/// </summary>
public class UpgradeCard : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Called with card id, current level and whether the price is in diamonds.
    /// </summary>
    public Action<int, int, bool> onClickedCard;

    [SerializeField] private UISprite cardSprite;
    [SerializeField] private UILabel amountLabel;
    [SerializeField] private UILabel priceLabel;
    [SerializeField] private GameObject goldIcon;
    [SerializeField] private GameObject diamondIcon;
    [SerializeField] private UIButton upgradeButton;

    private int cardID;
    private int curLevel;
    private bool isDiamondCost;

    #endregion

    private void Start()
    {
        EventDelegate.Set(upgradeButton.onClick, () => onClickedCard(cardID, curLevel, isDiamondCost));
    }

    /// <summary>
    /// Shows the card, the copies held and the price of its next level.
    /// </summary>
    public void SetInfos(CardModel card)
    {
        cardID = card.CardID;
        curLevel = LocalGameData.DeckData.GetCurrentLevel(cardID);
        // Every tenth level (10, 20, ...) costs diamonds, the others gold, as on the card description.
        isDiamondCost = curLevel > 0 && curLevel % 10 == 0;

        cardSprite.spriteName = card.SpriteName;
        amountLabel.text = LocalGameData.DeckData.TotalCardsList.Count(x => x.CardID == cardID).ToString();
        priceLabel.text = (isDiamondCost ? LocalGameData.MetaData.CardLevels[curLevel].Diamond : LocalGameData.MetaData.CardLevels[curLevel].Gold).ToString();
        goldIcon.SetActive(!isDiamondCost);
        diamondIcon.SetActive(isDiamondCost);
    }
}
