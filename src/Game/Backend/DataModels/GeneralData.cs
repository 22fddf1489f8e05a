/*
 * Holds general player state from the "general" section of REQUEST_PLAYER_DATA: the first-play
 * flag, reward wins, the reward refresh time, reward currency bundles and missions. It also holds
 * two user IDs that are set locally. Refresh requests the section, and on success FromGSData
 * overwrites the server-backed fields before the callback runs. The ID setters do not depend on
 * server data and keep only their first value.
 */
using System;
using System.Linq;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class GeneralData
    {
        public Mission[] Missions { get; private set; }
        public MetaData.Currency[] RewardsResources { get; private set; }
        public DateTime RewardsTime { get; private set; }
        public string FBID { get; private set; }
        public string UserID { get; private set; }
        public bool FirstPlay;
        public int RewardsWin { get; private set; }

        /// <summary>
        /// Set user's facebook ID
        /// </summary>
        /// <param name="userID">Facebook ID</param>
        public void SetFBUserID(string userID)
        {
            // Only the first non-null value is kept and later calls are ignored, so changing the
            // ID needs a new instance.
            if (FBID == null)
                FBID = userID;
        }

        /// <summary>
        /// Set user's GameSparks ID
        /// </summary>
        /// <param name="userID">GAMESPARKS ID</param>
        public void SetUserID(string userID)
        {
            // The same write-once rule as SetFBUserID: a value is stored only while UserID is
            // still null.
            if (this.UserID == null)
                this.UserID = userID;
        }

        public void Refresh(System.Action OnRefresh = null)
        {
            new LogEventRequest()
                .SetEventKey("REQUEST_PLAYER_DATA")
                .SetEventAttribute("adress", "general")
                .Send((x) => {
                    // Errors leave every field unchanged and skip OnRefresh.
                    if (x.HasErrors)
                    {
                        return;
                    }

                    this.FromGSData("data", x.ScriptData);

                    if (OnRefresh != null)
                        OnRefresh();
                });
        }

        public void FromGSData(string key, GameSparks.Core.GSData gsData)
        {
            // firstPlay and rewardsWin are read without a presence check, unlike the missions list
            // and several per-item fields.
            FirstPlay = Convert.ToBoolean(gsData.GetGSData(key).BaseData["firstPlay"]);
            RewardsWin = Convert.ToInt32(gsData.GetGSData(key).BaseData["rewardsWin"]);

            // Without a missions entry the previous Missions array is kept, which is null before
            // any load.
            if (gsData.GetGSData(key).ContainsKey("missions"))
            {
                // parameter, gold, diamond and heroExp each fall back to 0, so a mission sent with
                // only type and progress gets zeros for all four. Progress is kept as a float.
                Missions = gsData.GetGSData(key).GetGSDataList("missions").Select(x =>
                            new Mission(
                                x.BaseData["type"].ToString(),
                                Convert.ToSingle(x.BaseData["progress"]),
                                Convert.ToInt32(x.BaseData.ContainsKey("parameter") ? x.BaseData["parameter"] : 0),
                                Convert.ToInt32(x.BaseData.ContainsKey("gold") ? x.BaseData["gold"] : 0),
                                Convert.ToInt32(x.BaseData.ContainsKey("diamond") ? x.BaseData["diamond"] : 0),
                                Convert.ToInt32(x.BaseData.ContainsKey("heroExp") ? x.BaseData["heroExp"] : 0)
                                )
                            ).ToArray();
            }

            // Parsed like the other backend times: a value with no offset is treated as local time
            // and converted to UTC.
            RewardsTime = DateTime.Parse(gsData.GetGSData(key).GetString("rewardsLastRefresh")).ToUniversalTime();
            // Each rewards entry must hold gold and diamond, while heroExp and playerExp default
            // to 0. For example, an entry with gold 50 and diamond 2 becomes Currency(50, 2, 0,
            // 0).
            RewardsResources = gsData.GetGSData(key).GetGSDataList("rewards").Select(x =>
                            new MetaData.Currency(
                                Convert.ToInt32(x.BaseData["gold"]),
                                Convert.ToInt32(x.BaseData["diamond"]),
                                Convert.ToInt32(x.BaseData.ContainsKey("heroExp") ? x.BaseData["heroExp"] : 0),
                                Convert.ToInt32(x.BaseData.ContainsKey("playerExp") ? x.BaseData["playerExp"] : 0)
                                )
                            ).ToArray();
        }

        /// <summary>
        /// A read-only snapshot of one mission as sent by the server. Its values change only when
        /// FromGSData builds a new array.
        /// </summary>
        [Serializable]
        public struct Mission
        {
            public string Type { get; private set; }
            public float Progress { get; private set; }
            public int Parameter { get; private set; }
            public int Gold { get; private set; }
            public int Diamond { get; private set; }
            public int HeroExp { get; private set; }

            public Mission(string type, float progress, int parameter, int gold, int diamond, int heroExp)
            {
                Type = type;
                Progress = progress;
                Parameter = parameter;
                Gold = gold;
                Diamond = diamond;
                HeroExp = heroExp;
            }
        }
    }
}
