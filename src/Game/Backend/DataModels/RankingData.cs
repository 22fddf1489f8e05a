/*
 * Holds ranked-play progress loaded from GameSparks and derives a rank from the total star count
 * using requiredStars.
 */
using GameSparks.Core;
using System;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class RankingData
    {
        public Int32 Stars { get; private set; }
        /// <summary>
        /// Spends stars rank by rank from index 1, moving on only while strictly more stars remain
        /// than the rank needs: 7 stars pass ranks 1 and 2 (7 - 3 - 3 = 1) and return 3. Index 0 is
        /// never read, and totals beyond the table cap at Length - 1.
        /// </summary>
        public Int32 Ranking {
            get
            {
                var remainingStars = Stars;
                for (var i = 1; i < this.requiredStars.Length; i++)
                {
                    if (remainingStars > this.requiredStars[i])
                    {
                        remainingStars -= this.requiredStars[i];
                    }
                    else
                    {
                        return i;
                    }
                }

                return this.requiredStars.Length - 1;
            } }

        public Boolean WinCheck { get; private set; }
        public Int32 MatchesWon { get; private set; }
        public Int32 PlayerBattles { get; private set; }

		public Int32[] requiredStars = new Int32[]
		{
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			3,
			4,
			4,
			4,
			4,
			4,
			4,
			4,
			4,
			4,
			4,
			5,
			5,
			5,
			5,
			5,
			5,
			5,
			5,
			5,
			5,
			6,
			6,
			6,
			6,
			6,
			6,
			6,
			6,
			6,
			6,
			7,
			7,
			7,
			7,
			7,
			7,
			7,
			7,
			7,
			7,
			7
		};

		internal void FromGSData(string v, GSData scriptData)
		{
			this.Stars = Convert.ToInt32(scriptData.GetGSData(v).BaseData["stars"]);

			this.WinCheck = Convert.ToBoolean(scriptData.GetGSData(v).BaseData["lastWin"]);

			this.MatchesWon = Convert.ToInt32(scriptData.GetGSData(v).BaseData["matchesWon"]);

			// playerBattles is optional, while stars, lastWin and matchesWon must be present.
			if (scriptData.GetGSData(v).BaseData.ContainsKey("playerBattles"))
			{
				this.PlayerBattles = Convert.ToInt32(scriptData.GetGSData(v).BaseData["playerBattles"]);
			}
		}

	}
}
