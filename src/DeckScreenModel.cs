/*
 * Holds the deck screen's shared state: the UI grids, the scroll view, the card description
 * handler, the lists of all and of selected DeckCards, and a copy of every deck taken at start.
 * The controller compares that copy with the live decks when leaving, to decide which decks to
 * send.
 */
using System.Collections.Generic;
using Game.Backend.DataModels;
using UnityEngine;

public class DeckScreenModel : DeckScreenElement
{
    #region Serialized Fields

    [SerializeField]
    private CardDescriptionHandler _cardDescriptionHandler;
    [SerializeField]
    private UIScrollView _sView;
    [SerializeField]
    private UIGrid _cardsGrid;
    [SerializeField]
    private UIGrid _selectedGrid;

    #endregion

    #region Variables

    public DeckData.Deck[] ReferenceInitialDataDecks { get; private set; }

    private List<DeckCard> _selectedCards = new List<DeckCard>();
    public List<DeckCard> AllDeckCards { get { return _allDeckCards; } }
    private List<DeckCard> _allDeckCards = new List<DeckCard>();
    public List<DeckCard> SelectedCards { get { return _selectedCards; } }

    public CardDescriptionHandler CardDescription
    {
        get { return _cardDescriptionHandler; }
    }
    public UIGrid CardsGrid
    {
        get { return _cardsGrid; }
    }
    public UIGrid SelectedGrid
    {
        get { return _selectedGrid; }
    }
    public UIScrollView SView
    {
        get { return _sView; }
    }

    #endregion

    private void Start()
    {   
        var storedDecks = LocalGameData.DeckData.Decks;
        ReferenceInitialDataDecks = new DeckData.Deck[storedDecks.Length];

        for (int i = 0; i < ReferenceInitialDataDecks.Length; i++)
        {
            // Only the first ten indexes of each deck are copied, and Array.Copy throws if a
            // stored deck has fewer.
            var referenceDeckIndexes = new int[10];
            System.Array.Copy(storedDecks[i].cardsIndex, referenceDeckIndexes, referenceDeckIndexes.Length);
            ReferenceInitialDataDecks[i] = new DeckData.Deck(storedDecks[i].name, referenceDeckIndexes);
        }

        // Starting the controller after the copy keeps the reference equal to the decks before any
        // edit.
        manager.controller.StartController();
    }
}
