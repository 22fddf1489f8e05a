/*
 * A single card in the deck screen. It holds a card ID, reports clicks to a callback and clears
 * its new-card marker once clicked. It also shows how many copies of its card exist, or how many
 * remain outside a given deck. Copy counts come from LocalGameData.DeckData, where a card is
 * identified by its index in TotalCardsList and a deck stores such indexes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.zaltelio.standards;
using Game.Backend.DataModels;
using UnityEngine;

public class DeckCard : MonoBehaviour 
{
    /// <summary>
    /// Assigned by DeckScreenController when the card is created; OnClicked calls it with this
    /// card.
    /// </summary>
    public Action<DeckCard> onClickedCard;

    #region Serialized Fields

    [SerializeField]
    private GameObject amountObj;
    [SerializeField]
    private UILabel amountLabel;
    [SerializeField]
    private AudioClip clickSound;
    [SerializeField]
    private GameObject newText;

    #endregion

    #region Fields

    public BoxCollider BoxCollider { get; private set; }

    private UIButton mButton;
    private UIWidget mWidget;

    private int _cardID;
    public int CardID
    {
        get
        {
            return _cardID;
        }
        set
        {
            _cardID = value;
            // Renames the object with at least two digits, so ID 7 becomes "DeckCard07" and 123
            // stays "DeckCard123".
            gameObject.name = "DeckCard" + _cardID.ToString("00");
        }
    }

    public GameObject AmountObj
    {
        get { return amountObj; }
    }
    public GameObject NewText
    {
        get { return newText; }
    }

    #endregion

    private void Awake()
    {
        BoxCollider = GetComponent<BoxCollider>();
        mButton = GetComponent<UIButton>();
        mWidget = GetComponent<UIWidget>();
    }

    private void Start()
    {
        EventDelegate.Set(mButton.onClick, () => OnClicked());
    }

    private void OnClicked()
    {
        onClickedCard(this);
        Singleton<SoundManager>.Instance.PlaySound(clickSound, 2);

        if (newText.activeSelf)
        {
            newText.SetActive(false);
        }
    }

    /// <summary>
    /// With the default -1 the label shows all owned copies, capped at four. With a deck index it
    /// shows how many of the first four copies that deck does not hold.
    /// </summary>
    public void UpdateAmount(int deck = -1)
    {
        amountLabel.text = deck == -1 ? CardsQuantityTotal().ToString() : CardsQuantityNotInDeck(deck).ToString();
    }

    public void SetWidgetSize(Transform _parent = null)
    {
        if (_parent)
        {
            mWidget.SetDimensions(_parent.GetComponent<UIWidget>().width, _parent.GetComponent<UIWidget>().height);
        }

        if (transform.childCount > 0)
        {
            gameObject.GetComponentInChildren<ActionCardVisual>().AnchorToParent(false);
        }        
    }

    private int CardsQuantityTotal()
    {
        return Mathf.Clamp(LocalGameData.DeckData.CardsIndexesById(CardID).Count(), 0, 4);
    }

    private int CardsQuantityNotInDeck(int deck)
    {
        // Example: copies at indexes 2, 5, 7 and 9 with a deck holding 5 and 9 give a count of 2.
        return CardsIndexesByIdThreshold(CardID).Except(LocalGameData.DeckData.Decks[deck].cardsIndex).Count();
    }

    /// <summary>
    /// Yields the TotalCardsList indexes of the first four entries with this ID, in list order, and
    /// stops at a fifth. Matches at 2, 5, 7, 9 and 11 yield 2, 5, 7 and 9.
    /// </summary>
    private IEnumerable<int> CardsIndexesByIdThreshold(int id)
    {
        var cards = LocalGameData.DeckData.TotalCardsList;
        int threshold = 4;

        for (int i = 0; i < cards.Length; i++)
        {
            if (cards[i].CardID == id)
            {
                threshold--;

                if (threshold >= 0)
                {
                    yield return i;
                }
                else
                {
                    yield break;
                }
            }
        }
    }

    public IEnumerable<int> CardsIndexesNotInDeck(int deck)
    {
        return LocalGameData.DeckData.CardsIndexesById(CardID).Except(LocalGameData.DeckData.Decks[deck].cardsIndex);
    }
}
