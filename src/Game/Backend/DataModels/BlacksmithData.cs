/*
 * Holds the state of the player's forges, loaded through the REQUEST_PLAYER_DATA event with the
 * "blacksmith" section. Refresh sends the request, and on success FromGSData rebuilds ForgeList
 * and, when present, ForgeCount before the callback runs. Each ForgeData works out its finish time
 * from its purchase time plus a booster interval looked up in LocalGameData.MetaData.
 */
using System;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class BlacksmithData
    {
        public ForgeData[] ForgeList;

        public int ForgeCount { get; private set; }

        /// <summary>
        /// On an error response nothing is updated and OnRefresh is not called, so a caller waiting
        /// on it gets no signal.
        /// </summary>
        public void Refresh(Action OnRefresh = null)
        {
            new LogEventRequest()
                .SetEventKey("REQUEST_PLAYER_DATA")
                .SetEventAttribute("adress", "blacksmith")
                .Send((x) => {
                    if (!x.HasErrors)
                    {
                        this.FromGSData("data", x.ScriptData);
                        if (OnRefresh != null)
                            OnRefresh();
                    }
                });
        }

        public void FromGSData(string key, GameSparks.Core.GSData scriptData)
        {
            // Under key, the nested object must hold a "forges" list. Each entry needs canCollect,
            // boosterType and isUnlocked, because reading .Value on a missing entry throws.
            var forgeList = scriptData.GetGSData(key).GetGSDataList("forges");

            ForgeList = new ForgeData[forgeList.Count];

            for (int i = 0; i < ForgeList.Length; i++)
            {
                ForgeList[i] = new ForgeData(
                    forgeList[i].GetBoolean("canCollect").Value,
                    forgeList[i].GetInt("boosterType").Value,
                    DateTime.Parse(forgeList[i].GetString("boosterPurchaseTime")).ToUniversalTime(),
                    forgeList[i].GetBoolean("isUnlocked").Value
                    );
            }

            // Without a forgeCount entry the previous ForgeCount is kept, which is zero before any
            // load.
            if (scriptData.GetGSData(key).ContainsKey("forgeCount"))
            {
                ForgeCount = Convert.ToInt32(scriptData.GetGSData(key).BaseData["forgeCount"]);
            }
        }

        [Serializable]
        public class ForgeData
        {
            public bool IsActive { get; private set; }
            public bool IsUnlocked { get; private set; }
            public int BoosterType { get; private set; }
            public DateTime PurchaseTime { get; private set; }

            public TimeSpan BoosterDuration
            {
                // BoosterType is used as an index into the booster table, so that table must
                // already be loaded with an entry at that index.
                get { return LocalGameData.MetaData.ForgeBoostersMetadata[this.BoosterType].Interval; }
            }

            public DateTime FinishJobTime
            {
                get
                {
                    // For example, a purchase at 10:00 UTC with a 3600-second booster interval
                    // finishes at 11:00 UTC.
                    return PurchaseTime.Add(BoosterDuration);
                }
            }

            /// <param name="isUnlocked">Is forge unlocked?</param>
            public ForgeData(bool canCollect,  int boosterType, DateTime purchaseTime, bool isUnlocked)
            {
                this.IsActive = canCollect;
                this.BoosterType = boosterType;
                this.PurchaseTime = purchaseTime;
                IsUnlocked = isUnlocked;
            }

        }

    }
}
