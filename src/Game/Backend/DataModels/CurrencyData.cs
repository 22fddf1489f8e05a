/*
 * Keeps the player's gold, diamond, hero experience and player experience as reported by the
 * GameSparks backend. It raises OnChangeMoney with the new totals after each successful load or
 * change. Values are never adjusted locally: Add and Remove calls send a LogEventRequest
 * (GIVE_CURRENCY or DEBIT_CURRENCY), and the totals are overwritten from the response's script
 * data. Refresh and FromGSData load a full snapshot. Every update arrives in an asynchronous
 * callback, so the properties keep their old values until the response lands, and player level and
 * bonus are derived from player experience on each read.
 */
using GameSparks.Core;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;

namespace Game.Backend.DataModels
{
    [Serializable]
    public class CurrencyData
    {
		/// <summary>
		/// Handlers receive every total, with PlayerLevel computed at the moment the event is
		/// raised, so they need not read the properties back.
		/// </summary>
		public delegate void ChangeMoney(Int32 gold, Int32 diamond, Int32 heroExp, Int32 playerLevel, Int32 playerExp);
        public event ChangeMoney OnChangeMoney;

        /// <summary>
        /// Reads the nested object under key: gold and diamond must be present, while heroExp and
        /// playerExp are optional and keep their previous values when absent. Subscribers are
        /// notified only after all fields are set.
        /// </summary>
        public void FromGSData(string key, GSData gsData)
        {
            Gold = Convert.ToInt32(gsData.GetGSData(key).BaseData["gold"]);
            Diamond = Convert.ToInt32(gsData.GetGSData(key).BaseData["diamond"]);
			if (gsData.GetGSData(key).BaseData.ContainsKey("heroExp"))
			{
				HeroExp = Convert.ToInt32(gsData.GetGSData(key).BaseData["heroExp"]);
			}
			if (gsData.GetGSData(key).BaseData.ContainsKey("playerExp"))
			{
				PlayerExp = Convert.ToInt32(gsData.GetGSData(key).BaseData["playerExp"]);
			}
			if (OnChangeMoney != null)
			{
				OnChangeMoney(Gold, Diamond, HeroExp, PlayerLevel, PlayerExp);
			}
        }

        public Int32 Gold
        {
            get;
            private set;
        }

        public Int32 Diamond
        {
            get;
            private set;
        }

		public Int32 HeroExp
		{
			get;
			private set;
		}

        public Int32 PlayerExp
        {
            get;
            private set;
        }


		/// <summary>
		/// One level per five experience points, starting at 1: PlayerExp 12 gives floor(2.4) + 1 =
		/// 3.
		/// </summary>
		public Int32 PlayerLevel
		{
			get
			{
				return (Mathf.FloorToInt(PlayerExp / 5f) + 1);
			}
		}

		/// <summary>
		/// Bonus percent in steps of five per full five experience points: PlayerExp 12 gives
		/// floor(2.4) * 5 = 10.
		/// </summary>
		public Int32 PlayerBonus
		{
			get
			{
				return Mathf.FloorToInt(PlayerExp / 5f) * 5;
			}
		}
	

        public void RemoveDiamond(Int32 amount)
		{
			RemoveCurrency(Currency.Diamond, amount);
		}

        public void RemoveGold(Int32 amount)
		{
			RemoveCurrency(Currency.Gold, amount);
		}

        /// <summary>
        /// A negative amount is turned into a credit of the same size, so callers may pass signed
        /// deltas; zero still sends a debit request.
        /// </summary>
        void RemoveCurrency(Currency currency, Int32 amount)
        {
            if (amount < 0)
            {
                AddCurrency(currency, -amount);
            }
            else
            {
                LogEventRequest request = new LogEventRequest()
					.SetDurable(true)
                    .SetEventKey("DEBIT_CURRENCY");
                if (currency == Currency.Diamond)
                {
                    request.SetEventAttribute("diamond", amount);

                }
                else if (currency == Currency.Gold)
                {
                    request.SetEventAttribute("gold", amount);
                }
                // The callback expects all four totals in the response. On error only a log line
                // is written, and neither the totals nor the event change.
                request.Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Gold = Convert.ToInt32(response.ScriptData.BaseData["gold"]);
                        Diamond = Convert.ToInt32(response.ScriptData.BaseData["diamond"]);

						HeroExp = Convert.ToInt32(response.ScriptData.BaseData["heroExp"]);

						PlayerExp = Convert.ToInt32(response.ScriptData.BaseData["playerExp"]);

                        if (OnChangeMoney != null)
                        {
							OnChangeMoney(Gold, Diamond, HeroExp, PlayerLevel, PlayerExp);
                        }
                    }
                    else
                    {

                        Debug.Log("<color=red>[ERROR]</color>" + response.JSONString);
                    }
                });

            }
        }


        public void AddDiamond(Int32 amount)
        {
			AddCurrency(Currency.Diamond, amount);
		}

        public void AddGold(Int32 amount)
        {
			AddCurrency(Currency.Gold, amount);
		}

		public void AddHeroExp(Int32 amount)
		{
			AddCurrency(Currency.HeroExp, amount);
		}

		/// <summary>
		/// Mirror of RemoveCurrency: a negative amount becomes a debit of its absolute value.
		/// </summary>
		void AddCurrency(Currency currency, Int32 amount)
        {
            if (amount < 0)
            {
                RemoveCurrency(currency, -amount);

            }
            else
            {
                LogEventRequest request = new LogEventRequest()
					.SetDurable(true)
                    .SetEventKey("GIVE_CURRENCY");

                switch (currency)
                {
                    case Currency.Gold:
                        request.SetEventAttribute("gold", amount);
                        break;
                    case Currency.Diamond:
                        request.SetEventAttribute("diamond", amount);
                        break;
                    case Currency.HeroExp:
                        request.SetEventAttribute("heroExp", amount);
                        break;
                    default:
                        break;
                }
                // Unlike the debit callback, each total is taken only if the response carries it,
                // so a reply listing just the changed currency leaves the others as they were.
                request.Send((response) =>
                {

                    if (!response.HasErrors)
                    {
                        if (response.ScriptData.BaseData.ContainsKey("gold"))
                        {
                            Gold = Convert.ToInt32(response.ScriptData.BaseData["gold"]);
                        }
                        if (response.ScriptData.BaseData.ContainsKey("diamond"))
                        {
                            Diamond = Convert.ToInt32(response.ScriptData.BaseData["diamond"]);
                        }
                        if (response.ScriptData.BaseData.ContainsKey("heroExp"))
                        {
							HeroExp = Convert.ToInt32(response.ScriptData.BaseData["heroExp"]);
						}
                        if (response.ScriptData.BaseData.ContainsKey("playerExp"))
                        {
							PlayerExp = Convert.ToInt32(response.ScriptData.BaseData["playerExp"]);
						}

                        if (OnChangeMoney != null)
                        {
							OnChangeMoney(Gold, Diamond, HeroExp, PlayerLevel, PlayerExp);
                        }
                    }
                    else
                    {

                        Debug.Log("<color=red>[ERROR]</color>" + response.JSONString);
                    }

                });

            }
        }

		/// <summary>
		/// Adds PlayerBonus percent to val, rounding down: with PlayerBonus 10, val 200 gives 200 +
		/// floor(2000 / 100.0) = 220. The product val * PlayerBonus is computed in integer
		/// arithmetic before the division.
		/// </summary>
		public int GetCalculatedBonus(int val)
		{
			return (val + (Mathf.FloorToInt((val * PlayerBonus) / 100.0f)));
		}

        /// <summary>
        /// Requests the balance snapshot and loads it from the response's data entry through
        /// FromGSData, which also raises OnChangeMoney; failed responses are ignored and state
        /// stays unchanged.
        /// </summary>
        public void Refresh()
        {
            LogEventRequest request = new LogEventRequest()
                       .SetEventKey("REQUEST_PLAYER_DATA")
                       .SetEventAttribute("adress", "balance");

            request.Send((x) =>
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
