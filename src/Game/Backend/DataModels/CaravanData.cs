/*
 * Tracks the caravan offer: its last refresh time, the video cooldown and availability, and three
 * hero slots, all loaded from the "caravan" section of REQUEST_PLAYER_DATA. Refresh sends the
 * request, and FromGSData rebuilds every field, replacing the slot array with three new slots.
 * Setting a slot's HeroID also fills its HeroStats from the cached heroes. RemainingTime counts
 * down using the refresh interval from LocalGameData.MetaData.
 */
using System;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace Game.Backend.DataModels{
    [Serializable]
    public class CaravanData {
        public DateTime CaravanTime;
        public DateTime VideoCooldown;

        [Serializable]
        public class CaravanSlot {
            /// <summary>
            /// -1 marks a slot with no hero assigned. The default slots never run the setter, so
            /// their HeroStats stays at its default.
            /// </summary>
            private int heroId = -1;

            public int HeroID {
                get { return heroId; }
                set
                {
                    this.heroId = value;
                    this.HeroStats = CachedResources.GetCachedHeroes()[heroId];
                }
            }
            public bool isActive = true;
            
            public HeroStats HeroStats { get; private set; }
        }

        public CaravanSlot[] caravanSlots = new[] {
            new CaravanSlot(),
            new CaravanSlot(),
            new CaravanSlot()
        };

        public TimeSpan RemainingTime {
            // For example, a caravan refreshed at 10:00 UTC with a 6-hour interval gives 2 hours
            // at 14:00 UTC. Once the interval has passed, the result is negative.
            get { return CaravanTime + LocalGameData.MetaData.CaravanRefreshInterval - DateTime.UtcNow; }
        }

        public bool CanUseVideo { get; private set ; }

        public void FromGSData(string key, GameSparks.Core.GSData scriptData) {
            // ToUniversalTime treats a parsed time that has no offset as local time, so the stored
            // values are in UTC and compare correctly with DateTime.UtcNow.
            CaravanTime = DateTime.Parse(scriptData.GetGSData(key).GetString("refreshedTime")).ToUniversalTime();
            VideoCooldown = DateTime.Parse(scriptData.GetGSData(key).GetString("videoWatchedAt")).ToUniversalTime();
            CanUseVideo = scriptData.GetGSData(key).GetBoolean("canUseVideo").Value;

            // Only the first three entries are read: a shorter list throws and extra entries are
            // ignored. heroID arrives as a double and is truncated to an int.
            var slots = scriptData.GetGSData(key).GetGSDataList("slots");
            caravanSlots = new[] {
                new CaravanSlot()
                {
                    HeroID = (int)slots[0].GetDouble("heroID").Value,
                    isActive = slots[0].GetBoolean("isActive").Value
                },
                new CaravanSlot()
                {
                    HeroID = (int)slots[1].GetDouble("heroID").Value,
                    isActive = slots[1].GetBoolean("isActive").Value
                },
                new CaravanSlot()
                {
                    HeroID = (int)slots[2].GetDouble("heroID").Value,
                    isActive = slots[2].GetBoolean("isActive").Value
                }
            };
        }

        public void Refresh(Action OnRefresh = null)
        {
            new LogEventRequest()
                .SetEventKey("REQUEST_PLAYER_DATA")
                .SetEventAttribute("adress", "caravan")
                .Send((x)=> {
                    // On error the old data is kept and OnRefresh is not called.
                    if (x.HasErrors)
                    {
                        return;
                    }

                    this.FromGSData("data", x.ScriptData);

                    if(OnRefresh != null)
                        OnRefresh();
                });
        }
    }
}
