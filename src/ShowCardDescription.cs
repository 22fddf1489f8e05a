/*
 * A card detail popup. ShowDescription reads the card's current level from the deck data, then
 * fills the name, description and card visuals, up to four effect rows with level-scaled values,
 * six target slots and the upgrade price. The upgrade button opens a payment confirmation through
 * Modals. On confirmation it sends an IMPROVE_CARDS event with the card id, reloads deck and
 * balance from the reply, refreshes every ActionCard showing that card and closes the popup.
 * ShowDescription has to run first, since the upgrade path reads the id, currency and price it
 * stores.
 */
using com.zaltelio.standards;
using Game.Backend.DataModels.CharacterData;
using GameSparks.Api.Requests;
using UnityEngine;

public class ShowCardDescription : MonoBehaviour, IClosable
{
    [SerializeField] private ActionCard actionCard;
    [SerializeField] private UILabel cardName;
    [SerializeField] private UILabel cardDescription;
    [SerializeField] private CardEffectDescription[] cardEffectDescriptions;
    [SerializeField] private UISprite[] targetSlots;
    [SerializeField] private UILabel upgradeLabel;
    [SerializeField] private UIButton upgradeButton;
    [SerializeField] private GameObject[] currencyIcons;
    [SerializeField] private string[] cardEffectKeyNames;
    [SerializeField] private string[] cardEffectSpriteNames;
    [SerializeField] private string[] cardAttackTypeSpriteNames;

    /// <summary>
    /// These are set by ShowDescription and ShowUpgrade and read when the upgrade is clicked and
    /// confirmed.
    /// </summary>
    private Currency _currentCurrency;
    private int _currentCardID;
    private int _currentCardLevel;
    private int _upgradePrice;
    
    private void Start()
    {
        EventDelegate.Set(upgradeButton.onClick, () => OnClickedUpgrade());
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)
            && !LocalGameData.GeneralData.FirstPlay)
        {
            ClosePopup();
        }
    }

    public void ClosePopup()
    {
        Modals.ClosePopup(gameObject);
    }

    public void ShowDescription(CardModel cardModel)
    {
        _currentCardLevel = LocalGameData.DeckData.GetCurrentLevel(cardModel.CardID);
        _currentCardID = cardModel.CardID;
        cardName.text = cardModel.cardName;
        cardDescription.text = cardModel.cardDescription;

        actionCard.SetVisuals(cardModel);
        ShowEffects(cardModel);
        ShowTargets(cardModel);
        ShowUpgrade(cardModel);
    }

    private void ShowEffects(CardModel cardModel)
    {
        // There are always four rows, so cardEffectDescriptions needs at least four entries; a row
        // is hidden when the card has no effect data, has fewer entries than the row index, or the
        // effect is None.
        for (int i = 0; i < 4; i++)
        {
            var activated = cardModel.cardEffectDatas != null && i < cardModel.cardEffectDatas.Length && 
                cardModel.cardEffectDatas[i].CardEffect != CardEffects.None;
            
            cardEffectDescriptions[i].gameObject.SetActive(activated);

            if (!activated) continue;
            
            var currentEffect = cardModel.cardEffectDatas[i].CardEffect;
            var currentValue = cardModel.cardEffectDatas[i].EffectValue;
            var levelAddition = cardModel.cardEffectDatas[i].LevelAddition;
            var levelMultiplier = cardModel.cardEffectDatas[i].LevelMultiplier;
            var conditionText = cardModel.cardEffectDatas[i].ConditionText;

            int rankMultiplier = 0;

            if (cardModel.cardEffectDatas[i].RankAddition > 0)
            {
                rankMultiplier = (_currentCardLevel / 10) * cardModel.cardEffectDatas[i].RankAddition;
            }
            
            // Example: value 10, multiplier 0.1, addition 2 and level 3 give floor(10 × 1.3) = 13,
            // plus 2 × (3 − 1) = 4, so 17; at level 1 the addition adds nothing.
            var valueResult = Mathf.Floor(currentValue * (1f + levelMultiplier * _currentCardLevel));
            valueResult += levelAddition * (_currentCardLevel -1);

            Debug.Log("Card Value: " + valueResult + " Effect Value :" + currentValue + " " + levelAddition * _currentCardLevel + " "
                      + _currentCardLevel + " " +  (1f + levelMultiplier * _currentCardLevel)
                      + " " + rankMultiplier);

            // The effect's enum value indexes both the sprite-name and key-name arrays, so they
            // must follow the enum order.
            cardEffectDescriptions[i].SetEffectDescription(cardEffectSpriteNames[(int) currentEffect],
                cardEffectKeyNames[(int) currentEffect], valueResult, conditionText);
        }
    }
    
    private void ShowTargets(CardModel cardModel)
    {
        // Slots 0 to 2 are the front row and 3 to 5 the back row; single targets light only index
        // 1 or 4. Any target without a case leaves the slots as they were.
        switch (cardModel.cardTarget)
        {
            case CardTargets.All:
                SetTargets(new[] {true, true, true, true, true, true}, cardModel);
                break;
            case CardTargets.FrontRow:
                SetTargets(new[] {true, true, true, false, false, false}, cardModel);
                break;
            case CardTargets.FrontSingle:
                SetTargets(new[] {false, true, false, false, false, false}, cardModel);
                break;
            case CardTargets.BackRow:
                SetTargets(new[] {false, false, false, true, true, true}, cardModel);
                break;
            case CardTargets.BackSingle:
                SetTargets(new[] {false, false, false, false, true, false}, cardModel);
                break;
            case CardTargets.None:
                SetTargets(new[] {false, false, false, false, false, false}, cardModel);
                break;
        }
    }

    private void SetTargets(bool[] arr, CardModel cardModel)
    {
        for (int i = 0; i < 6; i ++)
        {
            targetSlots[i].gameObject.SetActive(arr[i]);
            // All six slots use sprite 0 when the attack type is HEAL and sprite 1 otherwise,
            // whether shown or not.
            targetSlots[i].spriteName = cardModel.targetAttackType == AttackType.HEAL
                ? cardAttackTypeSpriteNames[0]
                : cardAttackTypeSpriteNames[1];
        }
    }

    private void ShowUpgrade(CardModel cardModel)
    {
        // In the blacksmith scene the button is hidden and no price is computed, so _upgradePrice
        // and _currentCurrency keep earlier values.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name
            .Equals(SceneLoader.sceneBlacksmith))
        {
            upgradeButton.gameObject.SetActive(false);
            return;
        }
        
        // Levels 10, 20 and so on upgrade with diamonds, other levels with gold; the price comes
        // from CardLevels at the current level, for example CardLevels[10].Diamond at level 10.
        var isDiamondUpgrade = _currentCardLevel > 0 && _currentCardLevel % 10 == 0;

        _currentCurrency = isDiamondUpgrade ? Currency.Diamond : Currency.Gold;
        _upgradePrice = isDiamondUpgrade
            ? LocalGameData.MetaData.CardLevels[_currentCardLevel].Diamond
            : LocalGameData.MetaData.CardLevels[_currentCardLevel].Gold;

        upgradeLabel.text = _upgradePrice.ToString();
        currencyIcons[0].SetActive(!isDiamondUpgrade);
        currencyIcons[1].SetActive(isDiamondUpgrade);

        // The button's enabled state follows actionCard.CanUpgrade.
        UIUtils.SetButtonChildrenStates(upgradeButton, actionCard.CanUpgrade);
    }

    private void OnClickedUpgrade()
    {
        Modals.ShowPaymentConfirmation(_upgradePrice, _currentCurrency,  
            UpgradeConfirm, LangKeys.ConfirmPayment, LangKeys.Yes, LangKeys.No);
    }

    private void UpgradeConfirm()
    {
        // The loading popup stays up until the reply arrives and is closed on both success and
        // error.
        Modals.ShowLoadingPopup();
        
        new LogEventRequest().SetEventKey("IMPROVE_CARDS").SetEventAttribute("cardId", _currentCardID).Send((x =>
        {
            if (!x.HasErrors)
            {
                // Deck and balance are replaced from the reply's script data under the "deck" and
                // "balance" keys.
                LocalGameData.DeckData.FromGSData("deck", x.ScriptData);
                LocalGameData.CurrencyData.FromGSData("balance", x.ScriptData);

                Singleton<AnalyticsController>.Instance.TrackDestroyCards(_currentCardID);

                // Every ActionCard in the scene with the upgraded id is redrawn, not only the one
                // in this popup.
                var cards = FindObjectsOfType<ActionCard>();

                foreach (var card in cards)
                {
                    if(card.CurrentCardModel.CardID == _currentCardID)
                    {
                        card.UpdateVisuals(true);       
                    }
                }
                
                Modals.ClosePopup(gameObject);
                Modals.CloseLoading();
            }
            else
            {
                // On error the reply is logged and the loading popup closed; the card stays as it
                // was.
                Debug.Log(x.JSONString);
                Modals.CloseLoading();
            }
        }));
    }
}
