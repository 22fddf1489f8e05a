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
		public delegate void ChangeMoney(Int32 gold, Int32 diamond, Int32 heroExp, Int32 playerLevel, Int32 playerExp);
        public event ChangeMoney OnChangeMoney;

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


		public Int32 PlayerLevel
		{
			get
			{
				return (Mathf.FloorToInt(PlayerExp / 5f) + 1);
			}
		}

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

        void RemoveCurrency(Currency currency, Int32 amount)
        {
            if (amount < 0)
            {
                AddCurrency(currency, -amount);
            }
            else
            {
                LogEventRequest fakeRequest = new LogEventRequest()
					.SetDurable(true)
                    .SetEventKey("DEBIT_CURRENCY");
                if (currency == Currency.Diamond)
                {
                    fakeRequest.SetEventAttribute("diamond", amount);

                }
                else if (currency == Currency.Gold)
                {
                    fakeRequest.SetEventAttribute("gold", amount);
                }
                fakeRequest.Send((y) =>
                {
                    if (!y.HasErrors)
                    {
                        Gold = Convert.ToInt32(y.ScriptData.BaseData["gold"]);
                        Diamond = Convert.ToInt32(y.ScriptData.BaseData["diamond"]);

						HeroExp = Convert.ToInt32(y.ScriptData.BaseData["heroExp"]);

						PlayerExp = Convert.ToInt32(y.ScriptData.BaseData["playerExp"]);

                        if (OnChangeMoney != null)
                        {
							OnChangeMoney(Gold, Diamond, HeroExp, PlayerLevel, PlayerExp);
                        }
                    }
                    else
                    {

                        Debug.Log("<color=red>[ERROR]</color>" + y.JSONString);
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

		void AddCurrency(Currency currency, Int32 amount)
        {
            if (amount < 0)
            {
                RemoveCurrency(currency, -amount);

            }
            else
            {
                LogEventRequest fakeRequest = new LogEventRequest()
					.SetDurable(true)
                    .SetEventKey("GIVE_CURRENCY");

                switch (currency)
                {
                    case Currency.Gold:
                        fakeRequest.SetEventAttribute("gold", amount);
                        break;
                    case Currency.Diamond:
                        fakeRequest.SetEventAttribute("diamond", amount);
                        break;
                    case Currency.HeroExp:
                        fakeRequest.SetEventAttribute("heroExp", amount);
                        break;
                    default:
                        break;
                }
                fakeRequest.Send((z) =>
                {

                    if (!z.HasErrors)
                    {
                        if (z.ScriptData.BaseData.ContainsKey("gold"))
                        {
                            Gold = Convert.ToInt32(z.ScriptData.BaseData["gold"]);
                        }
                        if (z.ScriptData.BaseData.ContainsKey("diamond"))
                        {
                            Diamond = Convert.ToInt32(z.ScriptData.BaseData["diamond"]);
                        }
                        if (z.ScriptData.BaseData.ContainsKey("heroExp"))
                        {
							HeroExp = Convert.ToInt32(z.ScriptData.BaseData["heroExp"]);
						}
                        if (z.ScriptData.BaseData.ContainsKey("playerExp"))
                        {
							PlayerExp = Convert.ToInt32(z.ScriptData.BaseData["playerExp"]);
						}

                        if (OnChangeMoney != null)
                        {
							OnChangeMoney(Gold, Diamond, HeroExp, PlayerLevel, PlayerExp);
                        }
                    }
                    else
                    {

                        Debug.Log("<color=red>[ERROR]</color>" + z.JSONString);
                    }

                });

            }
        }

		public int GetCalculatedBonus(int val)
		{
			return (val + (Mathf.FloorToInt((val * PlayerBonus) / 100.0f)));
		}

        public void Refresh()
        {
            LogEventRequest fakeRequest = new LogEventRequest()
                       .SetEventKey("REQUEST_PLAYER_DATA")
                       .SetEventAttribute("adress", "balance");

            fakeRequest.Send((x) =>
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
