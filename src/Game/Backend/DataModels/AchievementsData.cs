/*
 * Keeps a sorted client-side list of the player's achievements, fetched from the GameSparks
 * backend. Construction subscribes Refresh to the achievement-earned message, so the list is
 * fetched again whenever the server reports a new achievement; Refresh can also be called
 * directly. Each successful response replaces the whole Achievements array with Achievement values
 * built from the script data. A failure only logs the raw JSON and keeps the previous array.
 */
using System;
using System.Linq;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Game.Backend.DataModels
{
    public class AchievementsData
    {
        /// <summary>
        /// Null until the first successful Refresh. Each success swaps in a new array instead of
        /// editing the old one, so callers holding a reference keep the older snapshot.
        /// </summary>
        public Achievement[] Achievements { get; private set; }

        public AchievementsData()
        {
            // The listener is static, so every constructed instance stays subscribed and fetches
            // again on each earned message.
            AchievementEarnedMessage.Listener += Refresh;
        }

        /// <summary>
        /// The optional message argument only lets this method match the listener signature; its
        /// contents are not read.
        /// </summary>
        public void Refresh(AchievementEarnedMessage msg = null)
        {
            new ListAchievementsRequest()
                .Send((ListAchievementsResponse response) =>
                {
                    if (!response.HasErrors)
                    {
                        // The result is ordered by AchievementName with the default string
                        // comparer, so the array order does not depend on the order the server
                        // sends.
                        Achievements = response.ScriptData.GetGSDataList("achievements").Select(x =>
                            new Achievement(
                                Convert.ToString(x.BaseData["name"]),
                                Convert.ToString(x.BaseData["shortCode"]),
                                Convert.ToBoolean(x.BaseData["earned"]),
                                Convert.ToInt32(x.BaseData["description"]),
                                Convert.ToInt32(x.GetGSData("currencyAwards").BaseData["gold"]),
                                Convert.ToInt32(x.GetGSData("currencyAwards").BaseData["diamond"]),
                                Convert.ToInt32(x.GetGSData("currencyAwards").BaseData["heroExp"])
                                )
                            )
                            .OrderBy(x=>x.AchievementName)
                            .ToArray();
                    }
                    else
                    {
                        Debug.Log(response.JSONString);
                    }
                });
        }

        public struct Achievement
        {
            public string AchievementName { get; private set; }
            public string ShortCode { get; private set; }
            public bool HasEarned { get; private set; }
            public int MaxProgress { get; private set; }
            public int Gold { get; private set; }
            public int Diamond { get; private set; }
            public int HeroExp { get; private set; }

            public Achievement(string achievementName, string shortCode, bool hasEarned, int maxProgress, int gold, int diamond, int heroExp)
            {
                AchievementName = achievementName;
                ShortCode = shortCode;
                HasEarned = hasEarned;
                MaxProgress = maxProgress;
                Gold = gold;
                Diamond = diamond;
                HeroExp = heroExp;
            }
        }
    }
}
