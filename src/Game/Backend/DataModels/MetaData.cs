/*
 * Loads game-wide settings from the GENERAL_METADATA property: rush prices, refresh intervals, the
 * game version, the forge booster, card-breaking, card-level and hero-level tables, card amount
 * dividers and optional news. Refresh fetches the property and, on success, assigns each field
 * from its data, turning raw numbers into TimeSpan values and small value structs. Other data
 * models read these settings: ForgeData indexes ForgeBoostersMetadata by booster type, and the
 * caravan countdown adds CaravanRefreshInterval.
 */
using System;
using System.Linq;
using Game.Backend.DataModels;
using GameSparks.Api.Requests;
using UnityEngine;

namespace Game.Backend.DataModels
{
    public class MetaData
    {

        /// <summary>
        /// Entries keep the server's list order, and ForgeData.BoosterType indexes into this array,
        /// so reordering the server list changes which booster each forge uses.
        /// </summary>
        public ForgeBooster[] ForgeBoostersMetadata { get; private set; }
        public BreakCards[] BreakCardsMetadata      { get; private set; }
        public Currency[] HeroLevels                { get; private set; }
        public CardUpgrade[] CardLevels             { get; private set; }
        public GameNews GameNewsMetadata            { get; private set; }

        public TimeSpan CaravanRefreshInterval       { get; private set; }
        public TimeSpan BattleRewardsRefreshInterval { get; private set; }
        public int[] CardAmountDivider               { get; private set; }

        public float ForgeRushPricePerHour { get; private set; }
        public float CaravanRushPricePerHour { get; private set; }

        public int GameVersion { get; private set; }

        /// <summary>
        /// Errors are not logged and leave all fields as they were. onRefresh runs only after the
        /// success branch has assigned its fields.
        /// </summary>
        public void Refresh(Action onRefresh = null)
        {
            new GetPropertyRequest()
                .SetPropertyShortCode("GENERAL_METADATA")
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        CaravanRushPricePerHour = Convert.ToSingle(response.Property.BaseData["caravanRushHourPrice"]);
                        ForgeRushPricePerHour = Convert.ToSingle(response.Property.BaseData["forgeRushHourPrice"]);
                        // The units differ: caravanRefreshInterval is in seconds and
                        // battleRewardsRefreshInterval is in days. So 21600 gives a 6-hour caravan
                        // interval, and 1 gives a one-day battle reward interval.
                        CaravanRefreshInterval = TimeSpan.FromSeconds(Convert.ToDouble(response.Property.BaseData["caravanRefreshInterval"]));
                        BattleRewardsRefreshInterval = TimeSpan.FromDays(Convert.ToDouble(response.Property.BaseData["battleRewardsRefreshInterval"]));

                        GameVersion = Convert.ToInt32(response.Property.BaseData["gameVersion"]);

                        // Each entry needs amountNeeded and a nested reward object with gold and
                        // diamond. The reward carries zero experience.
                        BreakCardsMetadata =
                            response.Property.GetGSDataList("breakCards").Select(x =>
                                new BreakCards(
                                    Convert.ToInt32(x.BaseData["amountNeeded"]),
                                    Convert.ToInt32(x.GetGSData("reward").BaseData["gold"]),
                                    Convert.ToInt32(x.GetGSData("reward").BaseData["diamond"]))
                                    ).ToArray();

                        // interval is given in seconds, and price is a nested object with gold and
                        // diamond.
                        ForgeBoostersMetadata =
                            response.Property.GetGSDataList("forgeBoosters").Select(x =>
                                new ForgeBooster(
                                    Convert.ToInt32(x.BaseData["interval"]),
                                    Convert.ToInt32(x.GetGSData("price").BaseData["gold"]),
                                    Convert.ToInt32(x.GetGSData("price").BaseData["diamond"]))
                                    ).ToArray();

                        CardLevels =
                            response.Property.GetGSDataList("cardLevels").Select(x =>
                                new CardUpgrade(
                                    Convert.ToInt32(x.BaseData["gold"]),
                                    Convert.ToInt32(x.BaseData["diamond"]),
                                    Convert.ToInt32(x.BaseData["cardAmount"]))
                            ).ToArray();

                        // heroExp is read without a presence check here, but playerExp defaults to
                        // 0 when absent.
                        HeroLevels =
                            response.Property.GetGSDataList("heroLevels").Select(x =>
                                new Currency(
                                    Convert.ToInt32(x.BaseData["gold"]),
                                    Convert.ToInt32(x.BaseData["diamond"]),
                                    Convert.ToInt32(x.BaseData["heroExp"]),
                                    Convert.ToInt32(x.BaseData.ContainsKey("playerExp") ? x.BaseData["playerExp"] : 0))
                            ).ToArray();

                        CardAmountDivider = response.Property.GetIntList("cardAmountDivider").ToArray();

                        

                        // Without news the previous GameNewsMetadata is kept. Before any load,
                        // that is a default struct with null Version and Descriptions.
                        if (response.Property.ContainsKey("news"))
                        {
                            GameNewsMetadata = new GameNews(Convert.ToString(response.Property.GetGSData("news").BaseData["version"]), response.Property.GetGSData("news").GetStringList("descriptions").ToArray());
                        }

                        if (onRefresh != null)
                        {
                            onRefresh();
                        }
                    }
                });
        }

        /// <summary>
        /// Holds the values of one cardLevels entry, in the server's list order.
        /// </summary>
        public struct CardUpgrade
        {
            public int Gold { get; private set; }
            public int Diamond { get; private set; }
            public int CardAmount { get; private set; }

            public CardUpgrade(int gold, int diamond, int cardAmount)
            {
                Gold = gold;
                Diamond = diamond;
                CardAmount = cardAmount;
            }

        }

        /// <summary>
        /// A bundle of gold, diamond, hero experience and player experience shared by rewards,
        /// prices and hero levels across these models. Amounts a source does not supply are left at
        /// 0.
        /// </summary>
        public struct Currency
        {
            public int Gold { get; private set; }
            public int Diamond { get; private set; }
            public int HeroExp { get; private set; }
            public int PlayerExp { get; private set; }

            public Currency(int gold, int diamond, int heroExp, int playerExp)
            {
                Gold = gold;
                Diamond = diamond;
                HeroExp = heroExp;
                PlayerExp = playerExp;
            }

        }

        public struct ForgeBooster
        {
            public TimeSpan Interval { get; private set; }

            public Currency Price { get; private set; }

            /// <summary>
            /// The interval arrives in whole seconds, so 3600 becomes one hour. The price holds
            /// only gold and diamond.
            /// </summary>
            public ForgeBooster(int intervalInSeconds, int gold, int diamond)
            {
                Interval = TimeSpan.FromSeconds(intervalInSeconds);
                Price = new Currency(gold, diamond, 0, 0);
            }

        }

        public struct BreakCards
        {

            public int AmountNeeded { get; private set; }

            public Currency Reward { get; private set; }

            /// <summary>
            /// The reward keeps gold and diamond and sets both experience amounts to 0.
            /// </summary>
            public BreakCards(int amount, int gold, int diamond)
            {
                AmountNeeded = amount;
                Reward = new Currency(gold, diamond, 0, 0);
            }

        }

        /// <summary>
        /// Version is read through Convert.ToString, so a numeric version in the news entry is
        /// stored in its string form.
        /// </summary>
        public struct GameNews
        {
            public string Version { get; private set; }
            public string[] Descriptions { get; private set; }

            public GameNews(string version, string[] descriptions)
            {
                Version = version;
                Descriptions = descriptions;
            }

        }
    }
}
