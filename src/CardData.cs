/*
 * Describes one card by its ID and reads everything else from the local game data on every access.
 * NumberOfCardsBroken drives Rank, which picks the break tier used by AmountNeeded and Reward.
 */
using System.Linq;
using System;
using static Game.Backend.DataModels.DeckData;
using static Game.Backend.DataModels.MetaData;
using Currency = Game.Backend.DataModels.MetaData.Currency;

[Serializable]
public class CardData
{
    #region Constructors

    public CardData(int id)
    {
        CardID = id;
    }

    #endregion

    #region Properties

    public int CardID { get; private set; }

    public int NumberOfCardsBroken
    {
        get
        {
            CardsBroken card = LocalGameData.DeckData.BrokenAmounts.FirstOrDefault(x => x.cardID == CardID);
            return card != null ? card.nBroken : 0;
        }
    }

    /// <summary>
    /// The indexer throws if the cache holds no card with this ID.
    /// </summary>
    public CardModel Model { get { return CachedResources.GetCachedCards()[CardID]; } }

    public int Rank
    {
        get
        {
            // With thresholds 5, 15 and 30 and 7 cards broken, tier 1 is chosen; First throws once
            // the count reaches every threshold.
            return Array.IndexOf(LocalGameData.MetaData.BreakCardsMetadata, LocalGameData.MetaData.BreakCardsMetadata.First(x => x.AmountNeeded > NumberOfCardsBroken));
        }
    }

    public int AmountNeeded
    {
        get
        {
            // Cards still to break for that tier: in the example, 15 - 7 = 8.
            return LocalGameData.MetaData.BreakCardsMetadata[Rank].AmountNeeded - NumberOfCardsBroken;
        }
    }

    public Game.Backend.DataModels.MetaData.Currency Reward { get { return LocalGameData.MetaData.BreakCardsMetadata[Rank].Reward; } }

    public int Quantity
    {
        get
        {
            return LocalGameData.DeckData.TotalCardsList.Count(x => x.CardID == CardID);
        }
    }
	#endregion
}
