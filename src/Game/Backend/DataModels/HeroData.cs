/*
 * Tracks the player's heroes, their levels, the chosen faction and the team picked from them, all
 * loaded from GameSparks data. selectedIndexes holds six slots of indexes into allHeroes, with -1
 * for an empty slot, so allHeroes must be loaded before selection queries run. Refresh and Update
 * both send a LogEventRequest and rebuild every field through FromGSData when the response has no
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class HeroData
    {
        public class PlayerHero
        {
            public PlayerHero(int id)
            {
                HeroID = id;
            }
            int heroId;
            public Int32 HeroID
            {
                get
                {
                    return heroId;
                }
                // Setting the id also looks up HeroStats from the cached hero table, which keeps
                // the two in step.
                set { heroId = value; HeroStats = CachedResources.GetCachedHeroes()[heroId]; }
            }
            public HeroStats HeroStats { get; private set; }
        }

        public class HeroLevel
        {
            public HeroLevel(int id, int level)
            {
                HeroID = id;
                Level = level;
            }

            public int HeroID;
            public int Level;
        }     

        PlayerHero[] allHeroes;

        int[] selectedIndexes = new int[] { -1, -1, -1, -1, -1, -1 };


        public Faction ChosenFaction { get; private set; }

        public PlayerHero[] AllHeroes
        {
            get
            {
                return allHeroes;
            }
        }

        public HeroLevel[] Levels
        {
            get;
            private set;
        }

		/// <summary>
		/// Returns the live array, so writes by callers change this object's selection.
		/// </summary>
		public int[] SelectedIndexes
		{
			get
			{
				return selectedIndexes;
			}
		}


		public IEnumerable<Int32> NotSelectedIndexes
		{
			get
			{
				for (Int32 i = 0; i < allHeroes.Length; i++)
				{
					if (!selectedIndexes.Contains(i))
					{
						yield return i;
					}
				}
			}
		}

		public Int32 GetCurrentLevel(Int32 id)
		{
			if (Levels == null)
			{
				return 0;
			}
			var stat = Levels.FirstOrDefault(x => x.HeroID == id);
			return stat != null ? stat.Level : 0;
		}

		public Int32 GetCurrentHeroTeamAverageLevel()
		{
			// Empty slots are dropped, and DefaultIfEmpty gives 0 for an empty team. The cast
			// truncates, so levels 2 and 3 average to 2.
			return (Int32)SelectedIndexes.Where(x => x != -1).Select(x => GetCurrentLevel(AllHeroes[x].HeroID)).DefaultIfEmpty().Average();
		}

		public void FromGSData(string key, GSData gsData)
		{
			// The faction arrives as its enum name; Enum.Parse throws on a name it does not
			// recognise.
			ChosenFaction = (Faction)Enum.Parse(typeof(Faction), gsData.GetGSData(key).GetString("chosenFaction"));
			selectedIndexes = gsData.GetGSData(key).GetDoubleList("selectedIndexes").Select(y => (int)y).ToArray();
			allHeroes = gsData.GetGSData(key).GetGSDataList("allHeroes").Select(h => new PlayerHero((int)h.GetDouble("heroID"))).ToArray();
			// Levels are optional and keep their previous value when missing.
			if (gsData.GetGSData(key).ContainsKey("levels"))
			{
				Levels = gsData.GetGSData(key).GetGSDataList("levels").Select(h => new HeroLevel((int)h.GetDouble("heroID"), (int)h.GetDouble("level"))).ToArray();
			}
		}

		public void Refresh()
        {
            LogEventRequest request = new LogEventRequest()
                       .SetEventKey("REQUEST_PLAYER_DATA")
                       .SetEventAttribute("adress", "heroes");

            request.Send((x) =>
            {
                if (x.HasErrors)
                {

                    return;
                }

                FromGSData("data", x.ScriptData);
            });
        }

        /// <summary>
        /// Sends the new team and faction. Local state changes only after the server echoes back
        /// the full hero data, and an error leaves it as it was.
        /// </summary>
        internal void Update(Int32[] selectedIndexes, Faction chosenFaction)
		{
			new LogEventRequest().SetEventKey("CHANGE_TEAM").SetEventAttribute("selected", new List<int>(selectedIndexes)).SetEventAttribute("faction", chosenFaction.ToString()).Send((x) =>
			{
				if (x.HasErrors)
				{
					return;
				}
				FromGSData("data", x.ScriptData);
			});
		}


    }

}
