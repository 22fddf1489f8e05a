/*
 * Drives deck editing. It builds up to four DeckCards per card ID, puts the current deck's cards
 * into the slot row and the rest into a scrolling grid, and fills slots as cards are clicked.
 * Edits go straight into LocalGameData.DeckData.Decks as TotalCardsList indexes, with -1 for an
 * empty slot. While canAllocateCard is set, every copy of one card waits in a separate grid until
 * a slot is picked. Once all slots are full, leaving sends the changed decks and the selected deck
 * to the backend, then loads the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.zaltelio.standards;
using Game.Backend.DataModels;
using GameSparks.Api.Requests;
using UnityEngine;

public class DeckScreenController : DeckScreenElement
{
    #region Serialized Fields

    [SerializeField]
    private UIToggle[] tabs;
    [SerializeField]
    private Transform[] slots;

    #endregion

    #region Variables

    private readonly List<UIButton> slotsBtn = new List<UIButton>();
    private int curDeck;
    private bool canAllocateCard;
    /// <summary>
    /// Scroll view position saved on entering selection mode and restored on leaving it.
    /// </summary>
    private float _sViewLocalY;
    private float _sViewOffsetY;
    /// <summary>
    /// Set by any failed UPDATE_DECK_INDEXES response during the current exit attempt; reset at the
    /// start of each attempt.
    /// </summary>
    private bool deckUpdateFailed;

    #endregion

    #region Initialization

    /// <summary>
    /// Called from DeckScreenModel.Start once the reference decks have been copied. Each slot
    /// delegate carries its slot index, and each tab delegate carries the toggle and its index.
    /// These delegates look up OnClickedSlot and OnTabChange by name, so a rename must update the
    /// strings.
    /// </summary>
    public void StartController()
    {
        StartCoroutine(InitLoadAllCards());

        for (int i = 0; i < slots.Length; i++)
        {
            UIButton slotBtn = slots[i].GetComponent<UIButton>();
            EventDelegate slotDelegate = new EventDelegate(this, "OnClickedSlot");
            slotDelegate.parameters[0] = new EventDelegate.Parameter(i);
            EventDelegate.Set(slotBtn.onClick, slotDelegate);
            slotBtn.isEnabled = false;
            slotsBtn.Add(slotBtn);
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            EventDelegate toogleDelegate = new EventDelegate(this, "OnTabChange");
            toogleDelegate.parameters[0].value = tabs[i];
            toogleDelegate.parameters[1].value = i;
            EventDelegate.Set(tabs[i].onChange, toogleDelegate);
        }
    }

    private IEnumerator InitLoadAllCards()
    {
        // Groups all owned card entries by ID. Only the Quantity of each group's first entry
        // decides how many DeckCards are made.
        var cardsList = LocalGameData.DeckData.TotalCardsList
    .GroupBy(x => x.CardID)
    .Select(grp => new CardGroup<int, List<CardData>>(grp.Key, grp.ToList()))
    .ToList();

        yield return new WaitForEndOfFrame();

        int slotWidth = slots[0].GetComponent<UIWidget>().width;
        int slotHeight = slots[0].GetComponent<UIWidget>().height;

        manager.view.SetGridCellSize(slotWidth, slotHeight);

        foreach (var cards in cardsList)
        {
            // Makes Quantity copies but at most four: a Quantity of 6 makes four cards, and a
            // Quantity of 0 makes none.
            for (int i = cards.CardsList[0].Quantity, j = 0; i > 0; i--, j++)
            {
                if (j >= 4)
                {
                    break;
                }

                DeckCard deckCard = manager.view.CreateCard(cards.CardID, slotWidth, slotHeight).GetComponent<DeckCard>();
                deckCard.CardID = cards.CardID;
                deckCard.onClickedCard = OnClickedCard;
                manager.model.AllDeckCards.Add(deckCard);

                foreach (var cardId in LocalSaveData.LocalData.NewCardsID)
                {
                    if (deckCard.CardID == cardId)
                    {
                        deckCard.NewText.SetActive(true);
                    }
                }
            }
        }

        // Clearing after the loop means the new-card markers appear on this visit only.
        LocalSaveData.LocalData.ClearNewCards();

        // Setting the toggle and also calling OnTabChange directly lays out the selected deck even
        // when the toggle was already on and raises no change.
        tabs[LocalGameData.DeckData.SelectedDeck].value = true;
        OnTabChange(tabs[LocalGameData.DeckData.SelectedDeck], LocalGameData.DeckData.SelectedDeck);
    }

    #endregion    

    private void OnTabChange(UIToggle toggle, int i)
    {
        if (toggle.value)
        {
            curDeck = i;

            // Leaving a tab in selection mode first returns the waiting cards to the main grid.
            if (canAllocateCard)
            {
                ResetSelectedGrid();
            }

            ChangeDeck(curDeck);

            manager.model.CardDescription.ShowInfoButton(null, true);
        }
    }    

    private void ResetSelectedGrid()
    {
        // Turns off selection mode. The slot buttons stop shaking and are disabled, and every
        // DeckCard in the selected grid goes back to the main grid with its info icon hidden.
        canAllocateCard = false;

        manager.view.SetSlotsView(slotsBtn, false);

        Transform[] cardTransform = manager.model.SelectedGrid.GetChildList().ToArray();

        for (int i = 0; i < cardTransform.Length; i++)
        {
            DeckCard card = cardTransform[i].GetComponent<DeckCard>();

            if (card != null)
            {
                card.GetComponentInChildren<ActionCardVisual>().InfoIcon.SetActive(false);
                manager.view.SetCardsView(card, manager.model.CardsGrid.transform, false, true);
            }
        }

        manager.model.SelectedCards.Clear();
        manager.view.HideSelectedGrid();
    }

    private void ResetToMain()
    {
        ResetSelectedGrid();
        ChangeDeck(curDeck);
    } 

    /// <summary>
    /// For each deck position, takes one DeckCard of that position's card ID from a copy of
    /// AllDeckCards and puts it in the slot of the same index. Removing it from the copy keeps a
    /// second slot with the same ID from taking the same object. Cards never placed go back to the
    /// main grid.
    /// </summary>
    private void ChangeDeck(int _curDeck)
    {
        List<DeckCard> _list = new List<DeckCard>(manager.model.AllDeckCards);

        for (int i = 0; i < LocalGameData.DeckData.Decks[_curDeck].cardsIndex.Length; i++)
        {
            int cardIndex = LocalGameData.DeckData.Decks[_curDeck].cardsIndex[i];

            if (cardIndex == -1)
            {
                continue;
            }            

            for (int j = _list.Count - 1; j >= 0; j--)
            {
                DeckCard deckCard = _list[j];

                if (deckCard.CardID == LocalGameData.DeckData.TotalCardsList[cardIndex].CardID)
                {
                    deckCard.gameObject.SetActive(true);

                    if (deckCard.NewText.activeSelf)
                    {
                        deckCard.NewText.SetActive(false);
                    }

                    manager.view.SetCardsView(deckCard, slots[i], true, false, true);
                    _list.Remove(deckCard);

                    break;
                }
            }
        }

        ReturnToCardsGrid(_list, _curDeck);
        manager.view.UpdateDeckInfos(_curDeck);
        manager.view.UpdateTableView();
    }

    /// <summary>
    /// Groups the leftover cards by ID so the grid shows one card per ID with its count for this
    /// deck and hides the other copies. Example: four copies of an ID with one in the deck leave
    /// three objects here; the first shows 3 and the other two are hidden.
    /// </summary>
    private void ReturnToCardsGrid(List<DeckCard> _list, int _curDeck)
    {
        var cardsList = _list
            .GroupBy(x => x.CardID)
            .Select(grp => new CardGroup<int, List<DeckCard>>(grp.Key, grp.ToList()))
            .ToList();

        for (int i = 0; i < cardsList.Count; i++)
        {
            var cards = cardsList[i];

            for (int j = 0; j < cards.CardsList.Count; j++)
            {
                DeckCard deckCard = cards.CardsList[j];
                // A copy hidden by the last pass is shown first, since SetCardsView looks up its
                // parts among active children only.
                deckCard.gameObject.SetActive(true);
                manager.view.SetCardsView(deckCard, manager.model.CardsGrid.transform, false, true);

                if (j == 0)
                {
                    deckCard.UpdateAmount(_curDeck);
                }
                else
                {
                    deckCard.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Cancels selection mode and puts the scroll view back where it was when the mode began; does
    /// nothing otherwise.
    /// </summary>
    public void OnClickedOutside()
    {
        if (canAllocateCard)
        {
            ResetToMain();
            manager.view.SViewPreviousPosition(_sViewLocalY, _sViewOffsetY);
        }
    }
    
    public void SetDeckNameRequest(string newName)
    {
        // The request names the deck shown at send time, through curDeck.
        LogEventRequest data = new LogEventRequest()
                   .SetEventKey("SET_DECK_NAME")
                   .SetEventAttribute("deckIndex", curDeck)
                   .SetEventAttribute("name", newName);

        // The local deck data is replaced only when the backend accepts the change; on error the
        // label goes back to the stored name.
        data.Send((response) => 
        {
            if (!response.HasErrors)
            {
                LocalGameData.DeckData.FromGSData("deck", response.ScriptData);
            }
            else
            {
                manager.view.UpdateDeckInfos(curDeck);
            }
        });
    }

    #region Button Logic

    /// <summary>
    /// A click on a card fills the first empty slot. When every slot is full, it saves the scroll
    /// position and opens selection mode for that card's ID instead.
    /// </summary>
    private void OnClickedCard(DeckCard _card)
    {
        Transform _newParent = GetNextEmptySlot();

        if (_newParent == null)
        {
            _sViewLocalY = manager.model.SView.transform.localPosition.y;
            _sViewOffsetY = manager.model.SView.panel.clipOffset.y;

            ShowSelectedCards(_card.CardID);
        }
        else
        {
            PlaceCard(_card, _newParent);
        }

    }

    private void ShowSelectedCards(int _cardID)
    {
        manager.view.SetSlotsView(slotsBtn, true);
        manager.view.ShowSelectedGrid(_cardID);

        canAllocateCard = true;
    }

    private void OnClickedSlot(int slotIndex)
    {
        // Slot clicks matter only in selection mode, where SelectedCards holds the waiting copies.
        if (manager.model.SelectedCards.Count > 0)
        {
            if (UIButton.current.transform.childCount > 0)
            {
                DeckCard card = UIButton.current.transform.GetChild(0).GetComponent<DeckCard>();

                // A different card in the slot goes back to the main grid with its shake stopped
                // and its deck position cleared. A card with the same ID leaves the slot as it is.
                if (card.CardID != manager.model.SelectedCards[0].CardID)
                {
                    card.GetComponent<Animator>().enabled = false;
                    manager.view.SetCardsView(card, manager.model.CardsGrid.transform, false, true);

                    LocalGameData.DeckData.Decks[curDeck].cardsIndex[slotIndex] = -1;
                }
                else
                {
                    return;
                }
            }

            PlaceCard(manager.model.SelectedCards[0], UIButton.current.transform);
        }
    }

    /// <summary>
    /// Stores in the deck the first index of this card's ID that the deck lacks, at the sibling
    /// index of the slot's parent. If every copy is already in the deck, the entry is left as it
    /// was. The card then moves into the slot and shows its total count.
    /// </summary>
    private void PlaceCard(DeckCard _newCard, Transform _newParent)
    {
        var slotIndex = _newParent.parent.GetSiblingIndex();
        if (_newCard.CardsIndexesNotInDeck(curDeck).Count() > 0)
        {
           LocalGameData.DeckData.Decks[curDeck].cardsIndex[slotIndex] = _newCard.CardsIndexesNotInDeck(curDeck).First();
        }

        manager.view.SetCardsView(_newCard, _newParent, true, false, true);
        _newCard.UpdateAmount();

        if (manager.model.SelectedCards.Count > 0)
        {
            manager.model.SelectedCards.Remove(_newCard);
            manager.model.SelectedGrid.Reposition();
            manager.view.UpdateDeckInfos(curDeck);
        }

        // Outside selection mode the list is already empty, so each placement ends by rebuilding
        // the whole layout through ResetToMain.
        if (manager.model.SelectedCards.Count == 0)
        {
            ResetToMain();
            manager.view.SViewPreviousPosition(_sViewLocalY, _sViewOffsetY);
        }
    }

    private Transform GetNextEmptySlot()
    {
        Transform _transform = null;

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].childCount == 0)
            {
                _transform = slots[i];
                break;
            }
        }

        return _transform;
    }    

    /// <summary>
    /// Leaving works in three steps. In selection mode it only cancels the mode, and with an empty
    /// slot it only shows a warning. Otherwise the changed decks and the selected deck are sent.
    /// </summary>
    public void ExitCheck()
    {
        if (canAllocateCard)
        {
            OnClickedOutside();
            return;
        }

        bool emptySlot = slots.Any(x => x.childCount == 0);

        if (emptySlot)
        {
            Modals.ShowWarning(null, LangKeys.CompleteDeck, LangKeys.Ok);
            return;
        }

        Modals.ShowLoadingPopup();
        deckUpdateFailed = false;

        // Compares the first six decks with the snapshot taken at start. A request goes out for
        // each differing position, so a deck with three changed slots is sent three times.
        for(int i = 0; i < 6; i++)
        {
            for(int j = 0; j < LocalGameData.DeckData.Decks[i].cardsIndex.Length; j++)
            {
                if (LocalGameData.DeckData.Decks[i].cardsIndex[j] != manager.model.ReferenceInitialDataDecks[i].cardsIndex[j])
                {
                    UpdateDeckRequest(i);
                }
            }
        }

        LogEventRequest data = new LogEventRequest()
                   .SetEventKey("UPDATE_SELECTED_DECK")
                   .SetEventAttribute("deckIndex", curDeck);

        data.Send((response) =>
        {
            // deckUpdateFailed covers only the deck responses that arrived before this one.
            if (!response.HasErrors && !deckUpdateFailed)
            {
                LocalGameData.DeckData.FromGSData("deck", response.ScriptData);
                // The scene changes only after the decks and the selected deck are saved; on error
                // the loading popup closes and the player stays here to try leaving again.
                ChangeScene();
            }
            else
            {
                Modals.CloseLoading();
            }
        });
    }

    private void UpdateDeckRequest(int deckIndex)
    {
        LogEventRequest data = new LogEventRequest()
                    .SetEventKey("UPDATE_DECK_INDEXES")
                    .SetEventAttribute("deckIndex", deckIndex)
                    .SetEventAttribute("newCards", LocalGameData.DeckData.Decks[deckIndex].cardsIndex.ToList());

        // After a failed save the local decks are no longer replaced, so they keep the edits that
        // leaving again sends.
        data.Send((response) =>
        {
            if (!response.HasErrors && !deckUpdateFailed)
            {
                LocalGameData.DeckData.FromGSData("deck", response.ScriptData);
            }
            else
            {
                deckUpdateFailed = true;
            }
        });
    }

    /// <summary>
    /// A pending return to the arena is used once and leads to the gameplay scene; otherwise the
    /// main screen loads.
    /// </summary>
    private void ChangeScene()
    {
        if (Singleton<SceneHandler>.Instance.CanReturnToArena)
        {
            Singleton<SceneHandler>.Instance.CanReturnToArena = false;
            SceneLoader.Load(SceneLoader.sceneGameplay);
        }
        else
        {
            SceneLoader.Load(SceneLoader.sceneMainScreen);
        }
    }

    #endregion    
}
