/*
 * Displays an action card in a collection screen. It stores the card model and works out the
 * owned-cards progress toward the next level, which it hands to the shared base progress UI. It
 * then drives a lazily created ActionCardVisual child for the art and level. SetVisuals must run
 * before UpdateVisuals, because UpdateVisuals reads CurrentCardModel.
 */
using UnityEngine;

public class ActionCard : Card
{
    public CardModel CurrentCardModel { get; private set; }
    [SerializeField]
    private ActionCardVisual cardVisual;
    private ActionCardVisual _cardVisual;
    private BoxCollider _boxCollider;
    public ActionCardVisual CardVisual
    {
        get
        {
            if (_cardVisual == null)
            {
                // Created on first access under cardContainer from the serialized prefab and
                // reused afterwards, so repeated updates don't stack visuals.
                _cardVisual = NGUITools.AddChild(cardContainer, cardVisual.gameObject).GetComponent<ActionCardVisual>();
            }

            return _cardVisual;
        }
    }

    private void Awake()
    {
        _boxCollider = GetComponent<BoxCollider>();
    }

    /// <summary>
    /// Show the Card, with sprites and labels, at the level corresponding to the card's universal level.
    /// </summary>
    /// <param name="cardModel">Card filled with rarity, spriteName, description and id</param>
    public void SetVisuals(CardModel cardModel)
    {
        CurrentCardModel = cardModel;

        UpdateVisuals(false);
    }

    public void UpdateVisuals(bool isLevelUpdate = true)
    {
        int curLevel = LocalGameData.DeckData.GetCurrentLevel(CurrentCardModel.CardID);
        // Cards needed for the next level, rounded up: a level amount of 10 with a rarity divider
        // of 4 gives 2.5, so 3.
        int maxCards = Mathf.CeilToInt(((float)LocalGameData.MetaData.CardLevels[curLevel].CardAmount / (float)LocalGameData.MetaData.CardAmountDivider[(int)CurrentCardModel.rarity]));
        BaseVisuals(CurrentCardModel.rarity, LocalGameData.DeckData.GetCurrentCardsAmount(CurrentCardModel.CardID), maxCards);

        if (isLevelUpdate)
        {
            CardVisual.UpdateLevel(curLevel);
        }
        else
        {
            CardVisual.SetVisuals(CurrentCardModel, false, curLevel);
        }
    }

    public void ToggleCardInteractiom(bool colliderActive, bool iconActive)
    {
        _boxCollider.enabled = colliderActive;
        CardVisual.InfoIcon.SetActive(iconActive);
    }

    void OnClick()
    {
        CardVisual.ShowInfoButton();
    }
}
