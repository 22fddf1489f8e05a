using System;
using GameSparks.Api.Requests;
using UnityEngine;

/// <summary>
/// Caravan logic: the hire flow and the id that marks a chest slot.
/// </summary>
public class CaravanController : CaravanElement
{
    #region Variables

    [SerializeField] private int chestID;
    [SerializeField] private UIButton btnEarlyCaravan;

    /// <summary>
    /// Hero id that marks a slot holding a chest instead of a hero.
    /// </summary>
    public int ChestID { get { return chestID; } }

    private int curClicked;
    private bool isRefreshing;

    #endregion

    #region Initialization

    private void Start()
    {
        // On first play the tutorial chooses the caravan, builds its cards and opens its slots.
        if (!LocalGameData.GeneralData.FirstPlay)
        {
            manager.view.CreateHeroesCard();
            manager.view.CheckHiredHeroes();
        }

        for (int i = 0; i < manager.view.HeroesSlot.Length; i++)
        {
            EventDelegate slotDelegate = new EventDelegate(this, "OnClickedSlot");
            slotDelegate.parameters[0] = new EventDelegate.Parameter(i);
            // Added, not set, so the tutorial's own slot handlers stay whichever Start runs first.
            EventDelegate.Add(manager.view.HeroesSlot[i].onClick, slotDelegate);
        }

        EventDelegate.Set(manager.view.BtnClose.onClick, OnClickClose);
        EventDelegate.Set(btnEarlyCaravan.onClick, OnClickEarlyCaravan);
    }

    #endregion

    /// <summary>
    /// Keeps the time to the next caravan shown; once it runs out, the caravan is asked for once and
    /// the slots are rebuilt when it arrives.
    /// </summary>
    private void Update()
    {
        TimeSpan remaining = LocalGameData.CaravanData.RemainingTime;

        if (remaining.TotalSeconds > 0)
        {
            manager.view.TimeText.text = string.Format("{0:00}:{1:00}:{2:00}", (int)remaining.TotalHours, remaining.Minutes, remaining.Seconds);
        }
        else if (!isRefreshing)
        {
            NewCaravan();
        }
    }

    private void NewCaravan()
    {
        isRefreshing = true;
        LocalGameData.CaravanData.Refresh(() =>
        {
            isRefreshing = false;
            manager.view.CreateHeroesCard();
            manager.view.CheckHiredHeroes();
            manager.view.StartCoroutine(manager.view.AnimateBell());
        });
    }

    /// <summary>
    /// Reads the slot's hero from the same source the view built it from.
    /// </summary>
    private HeroStats SlotHero(int slot)
    {
        return LocalGameData.GeneralData.FirstPlay ? manager.model.LocalHeroesStats[slot] : LocalGameData.CaravanData.caravanSlots[slot].HeroStats;
    }

    #region Button Logic

    private void OnClickedSlot(int slotIndex)
    {
        curClicked = slotIndex;
        UIButton slot = manager.view.HeroesSlot[slotIndex];

        if (SlotHero(slotIndex).heroID == chestID)
        {
            AddHeroRequest(() => manager.view.StartCoroutine("CoinsAnim", curClicked));
            return;
        }

        // The slot stays disabled while its card is in the hire panel; closing the panel enables it.
        slot.isEnabled = false;
        manager.view.OpenPurchaseInfo(slot.transform, slotIndex, slot.GetComponentInChildren<HeroCardVisual>().AtkIcon.spriteName);
    }

    public void OnClickHire()
    {
        Modals.ShowPaymentConfirmation(SlotHero(curClicked).price, Currency.Gold, HireConfirm);
    }

    public void HireConfirm()
    {
        HeroStats hero = SlotHero(curClicked);

        AddHeroRequest(() =>
        {
            LocalGameData.CurrencyData.RemoveGold(hero.price);
            manager.view.StartCoroutine(manager.view.ShowHireEffects(hero, curClicked));
            AnalyticsController.Instance.TrackHireHero(hero.heroID);
            manager.view.StartCoroutine("ReturnHeroToGrid", false);
        });
    }

    public void OnClickClose()
    {
        manager.view.StartCoroutine("ReturnHeroToGrid");
    }

    /// <summary>
    /// Sends ADD_HERO for the clicked slot; on success hero and caravan data are replaced from the
    /// reply, the slot is marked used and onAdded runs before the slots are checked again.
    /// </summary>
    private void AddHeroRequest(Action onAdded)
    {
        Modals.ShowLoadingPopup();
        new LogEventRequest()
            .SetEventKey("ADD_HERO")
            .SetEventAttribute("heroId", SlotHero(curClicked).heroID)
            .Send((x) =>
            {
                Modals.CloseLoading();
                if (x.HasErrors)
                {
                    Debug.Log(x.JSONString);
                    return;
                }

                LocalGameData.HeroData.FromGSData("heroes", x.ScriptData);
                LocalGameData.CaravanData.FromGSData("caravan", x.ScriptData);
                // First-play slots are local, so the used one is marked here.
                if (LocalGameData.GeneralData.FirstPlay)
                {
                    manager.model.IsSlotsActive[curClicked] = false;
                }

                onAdded();
                manager.view.CheckHiredHeroes();
            });
    }

    /// <summary>
    /// Offers the next caravan now, by video when one can be watched, else for diamonds by the hours
    /// left.
    /// </summary>
    private void OnClickEarlyCaravan()
    {
        int price = Mathf.CeilToInt((float)LocalGameData.CaravanData.RemainingTime.TotalHours * LocalGameData.MetaData.CaravanRushPricePerHour);
        Action byVideo = () => AdsController.WatchRewardedVideo(() =>
        {
            AnalyticsController.Instance.TrackCaravanRefreshWithVideo();
            NewCaravan();
        });

        Modals.ShowCoinVideoPopup(price, Currency.Diamond, LocalGameData.CaravanData.CanUseVideo ? byVideo : null, () =>
            Modals.ShowPaymentConfirmation(price, Currency.Diamond, () =>
            {
                LocalGameData.CurrencyData.RemoveDiamond(price);
                AnalyticsController.Instance.TrackCaravanRefreshWithDiamonds();
                NewCaravan();
            }));
    }

    #endregion
}
