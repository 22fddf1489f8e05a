/*
 * Holds the player's card collection and decks as loaded from a GameSparks data object.
 * TotalCardsList lists every owned card, and one CardID may appear more than once. Each Deck
 * stores indexes into that array, with -1 marking an empty slot, and SelectedDeck indexes into
 * Decks. Query methods combine these arrays with CardsLevels to find which cards are free, how
 * many spare copies exist and the deck's average level, so FromGSData must run before any of them.
 */
using GameSparks.Core;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Game.Backend.DataModels
{
    [Serializable]
    public class DeckData
    {
        public class CardsBroken
        {
            public Int32 cardID = -1;
            public Int32 nBroken;

            public CardsBroken(int id, int amount)
            {
                cardID = id;
                nBroken = amount;
            }
        }

        public class CardLevel
        {
            public CardLevel(int id, int level)
            {
                CardID = id;
                Level = level;
            }

            public int CardID;
            public int Level;
        }

        [Serializable]
        public class Deck
        {
            public Deck(string name, int[] cardsIndex)
            {
                this.name = name;
                this.cardsIndex = cardsIndex;
            }

            public string name;
            /// <summary>
            /// Nine empty slots by default; the constructor replaces the array with whatever length
            /// the caller passes.
            /// </summary>
            public Int32[] cardsIndex = new Int32[] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        }

        public Int32 SelectedDeck
        {
            get;
            private set;
        }

        public CardData[] TotalCardsList
        {
            get;
            private set;
        }

        public Deck CurrentDeck
        {
            get
            {
                return Decks[SelectedDeck];
            }
        }

        public CardLevel[] CardsLevels
        {
            get;
            private set;
        }
        public CardsBroken[] BrokenAmounts
        {
            get;
            private set;
        }

        public Deck[] Decks
        {
            get;
            private set;
        }

        /// <summary>
        /// Yields each index into TotalCardsList that the given deck does not reference, in
        /// ascending order.
        /// </summary>
        public IEnumerable<Int32> AllIndexesNotInDeck(int deck)
        {
            for (Int32 i = 0; i < TotalCardsList.Length; i++)
            {
                if (Array.IndexOf(Decks[deck].cardsIndex, i) == -1)
                {
                    yield return i;
                }
            }
        }



        public IEnumerable<Int32> CardsIndexesById(Int32 id)
        {
            for (Int32 i = 0; i < TotalCardsList.Length; i++)
            {
                if (TotalCardsList[i].CardID == id)
                {
                    yield return i;
                }
            }
        }

        /// <summary>
        /// Skips empty slots and maps the rest to card objects, so a deck with gaps yields fewer
        /// items than its slot count.
        /// </summary>
        public IEnumerable<CardData> DeckCards(Int32 i)
        {
            return Decks[i].cardsIndex.Where(x => x != -1).Select(x => TotalCardsList[x]);
        }

        IEnumerable<Int32> CurrentDeckLevels()
        {
            foreach (var b in DeckCards(SelectedDeck))
            {
                yield return (1 + GetCurrentLevel(b.CardID));
            }
        }

        /// <summary>
        /// Returns 0 both when levels were never loaded and when the card has no entry.
        /// </summary>
        public Int32 GetCurrentLevel(Int32 cardID)
        {
            if (CardsLevels == null)
            {
                return 0;
            }
            var stat = CardsLevels.FirstOrDefault(x => x.CardID == cardID);
            return stat != null ? stat.Level : 0;
        }

        /// <summary>
        /// Copies beyond the first four count as spare: six copies give 2, and three copies give 0
        /// rather than a negative number.
        /// </summary>
        public Int32 GetCurrentCardsAmount(Int32 cardID)
        {
            return Mathf.Clamp((TotalCardsList.Count(x => x.CardID == cardID)) - 4, 0, Int32.MaxValue);
        }

        /// <summary>
        /// Each card's level is shifted up by one before averaging; DefaultIfEmpty makes an empty
        /// deck average 0 instead of throwing.
        /// </summary>
        public Single GetCurrentDeckAverageLevel()
        {
            return (float)CurrentDeckLevels().DefaultIfEmpty().Average();
        }

        public void FromGSData(string key, GSData gsData)
        {
            SelectedDeck = Convert.ToInt32(gsData.GetGSData(key).BaseData["selectedDeck"]);
            TotalCardsList = gsData.GetGSData(key).GetGSDataList("allCards").Select(x => new CardData(Convert.ToInt32(x.GetDouble("cardID")))).ToArray();
            BrokenAmounts = gsData.GetGSData(key).GetGSDataList("brokenAmounts").Select(x => new CardsBroken(Convert.ToInt32(x.GetDouble("cardID")), Convert.ToInt32(x.GetDouble("nBroken")))).ToArray();
            Decks = gsData.GetGSData(key).GetGSDataList("decks").Select(x => new Deck(x.GetString("name"), x.GetIntList("cardData").ToArray())).ToArray();
            // Levels are optional; when absent, CardsLevels keeps its previous value.
            if (gsData.GetGSData(key).ContainsKey("levels"))
            {
                CardsLevels = gsData.GetGSData(key).GetGSDataList("levels").Select(x => new CardLevel(Convert.ToInt32(x.GetDouble("cardID")), Convert.ToInt32(x.GetDouble("level")))).ToArray();
            }
        }
    }
}
