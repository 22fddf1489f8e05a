/*
 * Presents the deck screen for DeckScreenController. It creates card objects and moves them
 * between the main grid, the selected grid and the deck slots. It sizes the grids and the card
 * background, and shows the current deck's name, card count and average mana cost. Name edits are
 * sent through the controller, and the selected grid and the cards panel are shown one at a time.
 */
using System.Linq;
using UnityEngine;

public class DeckScreenView : DeckScreenElement
{
    #region Serialized Fields

    [SerializeField]
    private GameObject actionCardPrefab;

    [SerializeField]
    private GameObject deckCardPrefab;    
    
    [SerializeField]
    private UITable table;

    [SerializeField]
    private UIButton editBtn;
    [SerializeField]
    private UILabel deckName;
    [SerializeField]
    private UIInput deckNameInput;

    [SerializeField]
    private UILabel manaCost;

    [SerializeField]
    private UILabel cardsAmount;

    [SerializeField]
    private GameObject cardsPanel;

    [SerializeField]
    private UIWidget[] cardBgs;

    #endregion

    #region Variables

    /// <summary>
    /// Just to adjust the BG height according to cards quantity
    /// </summary>
    private int _cardBgStartHeight;

    #endregion

    #region Initialization   

    private void Start()
    {
        EventDelegate.Set(editBtn.onClick, () => OnClickedEditName());
        EventDelegate.Set(deckNameInput.onSubmit, () => OnDeckNameSubmitted());
    }

    #endregion    

    private void OnClickedEditName()
    {
        deckNameInput.isSelected = true;
        deckNameInput.value = deckNameInput.label.text;
    }

    /// <summary>
    /// An empty name is ignored. Otherwise the label changes at once, and the controller restores
    /// it if the backend rejects the name.
    /// </summary>
    private void OnDeckNameSubmitted()
    {
        if (deckNameInput.value != string.Empty)
        {
            deckNameInput.label.text = deckNameInput.value;
            deckNameInput.isSelected = false;

            manager.controller.SetDeckNameRequest(deckNameInput.value);
        }
    }

    /// <summary>
    /// Cells get 80 units more width and 60 more height than the slot, so a 200 by 300 slot gives
    /// 280 by 360 cells in both grids.
    /// </summary>
    public void SetGridCellSize(int width, int height)
    {
        width += 80;
        height += 60;

        manager.model.CardsGrid.cellWidth = width;
        manager.model.CardsGrid.cellHeight = height;

        manager.model.SelectedGrid.cellWidth = width;
        manager.model.SelectedGrid.cellHeight = height;

        // The cards bg height
        _cardBgStartHeight = cardBgs[0].height;
    }

    /// <summary>
    /// Uses the card custom display
    /// </summary>
    public void SetCardsView(DeckCard _card, Transform _newParent, bool _setWidgetSize, bool _isActive, bool _resetPos = false)
    {
        // With _isActive true the card shows its count and enables its click collider, while the
        // inner card's own interaction is turned off; false does the reverse. With _setWidgetSize
        // the card takes the new parent's widget size.
        _card.transform.SetParent(_newParent);
        _card.AmountObj.SetActive(_isActive);
        _card.BoxCollider.enabled = _isActive;
        _card.transform.localEulerAngles = Vector3.zero;
        _card.SetWidgetSize(_setWidgetSize ? _newParent : null);
        _card.GetComponentInChildren<ActionCard>().ToggleCardInteractiom(!_isActive, false);

        if (_resetPos)
        {
            _card.transform.localPosition = Vector3.zero;
        }        
    }

    /// <summary>
    /// Called when the deck is changed
    /// </summary>
    public void UpdateDeckInfos(int _curDeck)
    {
        deckName.text = LocalGameData.DeckData.Decks[_curDeck].name;
        // The count ignores -1 entries, so 7 filled slots read "7/10".
        cardsAmount.text = LocalGameData.DeckData.Decks[_curDeck].cardsIndex.Where(x => x != -1).Count().ToString() + "/10";

        var sum = 0f;

        // Calculates the mana cost
        foreach (CardData cardData in LocalGameData.DeckData.DeckCards(_curDeck))
        {
            sum += cardData.Model.apCost;
        }

        // The mana figure divides by ten whatever the slot count, so a total cost of 37 shows
        // "3.7".
        manaCost.text = (sum / 10).ToString("F1");

        ResizeCardsBG();
    }

    /// <summary>
    /// Called when the deck is changed
    /// </summary>
    private void ResizeCardsBG()
    {
        // With more than four cards, each background ends at the height set for the last multiple
        // of four below the card count. Example: nine cards and 360-unit cells give a step of 480,
        // so the height is the start height plus 2 × 480.
        foreach (var UIcardBg in cardBgs)
        {
            // Show the default set
            if (manager.model.CardsGrid.GetChildList().Count <= 4)
            {
                UIcardBg.SetDimensions(UIcardBg.width, _cardBgStartHeight);                
                continue;
            }

            // A constant value according to cards height and bg height.
            var cardBgHeightScalingValue = Mathf.FloorToInt(manager.model.CardsGrid.cellHeight / 0.75f);

            // Checks every four cards
            for (int i = 0; i < manager.model.CardsGrid.GetChildList().Count; i++)
            {
                if (i % 4 == 0)
                {
                    UIcardBg.SetDimensions(UIcardBg.width, _cardBgStartHeight + (i/4 * cardBgHeightScalingValue));
                }
            }
        }

        manager.model.CardsGrid.Reposition();
    }

    public void ShowSelectedGrid(int _cardID)
    {
        // Shown before the cards move in, since SetCardsView finds their parts only when active.
        manager.model.SelectedGrid.gameObject.SetActive(true);

        // Inactive copies are included, since the main grid hides all but one copy of each card
        // ID.
        DeckCard[] cards = manager.model.CardsGrid.GetComponentsInChildren<DeckCard>(true);

        foreach (DeckCard card in cards)
        {
            if (card != null && card.CardID == _cardID)
            {
                card.gameObject.SetActive(true);
                card.GetComponentInChildren<ActionCard>().ToggleCardInteractiom(true, true);
                // Cards join the selected grid with their count and collider off. They are added
                // to SelectedCards for the slot clicks that follow.
                SetCardsView(card, manager.model.SelectedGrid.transform, false, false);
                manager.model.SelectedCards.Add(card);
            }
        }

        manager.model.SView.ResetPosition();
        manager.model.SelectedGrid.Reposition();
        cardsPanel.SetActive(false);
    }

    public void HideSelectedGrid()
    {
        manager.model.SelectedGrid.gameObject.SetActive(false);
        cardsPanel.SetActive(true);
    }

    /// <summary>
    /// Enabling makes each filled slot's card shake through its Animator. Disabling stops the
    /// Animator and resets the card's rotation to zero.
    /// </summary>
    public void SetSlotsView(System.Collections.Generic.List<UIButton> slots, bool isActive)
    {
        foreach (UIButton btn in slots)
        {
            btn.isEnabled = isActive;

            if (btn.transform.childCount > 0)
            {
                btn.GetComponentInChildren<Animator>().enabled = isActive;
                btn.GetComponentInChildren<ActionCard>().ToggleCardInteractiom(!isActive, false);

                if (isActive)
                {
                    btn.GetComponentInChildren<Animator>().Play("CardShake");
                }
                else
                {
                    btn.transform.GetChild(0).localEulerAngles = Vector3.zero;
                }
            }
        }
    }

    /// <summary>
    /// Builds a DeckCard under the main grid at the given size, with an action card child anchored
    /// to its edges. The drag component lets the scroll view be dragged through the card, and the
    /// visuals come from the cached card of this ID.
    /// </summary>
    public GameObject CreateCard(int _id, int width, int height)
    {
        GameObject newChild = NGUITools.AddChild(manager.model.CardsGrid.gameObject, deckCardPrefab);
        newChild.GetComponent<UIWidget>().SetDimensions(width, height);
        
        GameObject actionCard = NGUITools.AddChild(newChild, actionCardPrefab);
        actionCard.AddComponent<UIDragScrollView>();

        UIWidget actionCardWidget = actionCard.GetComponent<UIWidget>();
        actionCardWidget.SetAnchor(newChild, 0, 0, 0, 0);
        actionCardWidget.updateAnchors = UIRect.AnchorUpdate.OnEnable;

        ActionCard _card = actionCard.GetComponent<ActionCard>();
        _card.SetVisuals(CachedResources.GetCachedCards()[_id]);
        _card.CardVisual.OnShowInfoButton = manager.model.CardDescription.ShowInfoButton;

        return newChild;
    }

    public void UpdateTableView()
    {
        table.Reposition();
        NGUITools.SetActive(table.gameObject, false);
        NGUITools.SetActive(table.gameObject, true);
    }

    /// <summary>
    /// Position and clip offset are restored together, since a scroll view's content placement
    /// depends on both.
    /// </summary>
    public void SViewPreviousPosition(float sViewLocalY, float sViewOffsetY)
    {
        var locPos = manager.model.SView.transform.localPosition;
        locPos.y = sViewLocalY;
        manager.model.SView.transform.localPosition = locPos;

        var clipOffset = manager.model.SView.panel.clipOffset;
        clipOffset.y = sViewOffsetY;
        manager.model.SView.panel.clipOffset = clipOffset;
        table.Reposition();
    }
}
