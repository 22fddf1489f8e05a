/*
 * Drives the forge booster shop. A panel of booster-type buttons opens a details popup for the
 * chosen index, and the forge button then either plays a rewarded video (index 1) or asks for
 * payment confirmation before buying. Start wires every button through NGUI EventDelegates and
 * fills the price labels from ForgeBoostersMetadata. OnClickedBooster stores the chosen index and
 * cost in _clickedBooster and _price, which OnClickForge and PurchaseForgeBoosterRequest read
 * later, so the popup must be opened before forging. On first play the purchase is applied locally
 * to forge 0; otherwise a PURCHASE_FORGE_BOOSTER event is sent and its response refreshes
 * blacksmith and currency data.
 */
using System;
using com.zaltelio.standards;
using Game.Backend.DataModels;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

public class CardBoosterViewController : BlacksmithElement
{
	/// <summary>
	/// True while the booster-type panel is shown; only OpenCloseBoosterPanel sets it.
	/// </summary>
	public bool IsBoosterOpen
	{
		get;
		private set;
	}

	/// <summary>
	/// True while the details popup is shown; OnClickedBooster sets it and both close paths clear
	/// it.
	/// </summary>
	public bool IsBoosterDetailsOpen
	{
		get;
		private set;
	}

	[Header("Booster Type Components")]
	[SerializeField] private GameObject panelCardBooster;
	[SerializeField] private UIButton[] boosterTypeCloseButtons;
	[SerializeField] private UIButton[] boosterTypesButtons;
	[SerializeField] private UILabel[] boosterTypePrices;

	public UIButton[] BoosterTypes
	{
		get
		{
			return boosterTypesButtons;
		}
	}

	public UIButton[] BoosterTypeCloseButtons
	{
		get
		{
			return boosterTypeCloseButtons;
		}
	}


	[Header("Booster Details Components")]
	[SerializeField] private GameObject popupBoosterDetails;
	[SerializeField] private GameObject[] smiths;
	[SerializeField] private GameObject[] cardPacks;
	[SerializeField] private GameObject[] priceTypes;
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private UILabel cardsAmountLabel;
	[SerializeField] private UILabel timeLabel;
	[SerializeField] private UILabel descriptionLabel;
	[SerializeField] private UILabel[] boosterDetailsPrices;
	[SerializeField] private UISprite borderSprite;
	[SerializeField] private UISprite glowSprite;
	[SerializeField] private UIButton forgeButton;
	[SerializeField] private UIButton[] boosterDetailsCloseButtons;

	[SerializeField] private Color[] glowColors;
	[SerializeField] private Color[] titleColors;
	[SerializeField] private Color[] boosterColors;


	/// <summary>
	/// Index of the booster last picked, expected 0 to 3; it drives the popup visuals, the price,
	/// the currency and the event's boosterType attribute.
	/// </summary>
	private int _clickedBooster;
	/// <summary>
	/// Cost set by OnClickedBooster, Gold for indices up to 2 and Diamond for 3, and shown in the
	/// payment confirmation.
	/// </summary>
	private int _price;

    /// <summary>
    /// Title localization keys indexed by _clickedBooster, so the index must stay within 0 to 3.
    /// </summary>
    private string[] forgeTitlesTags = {
		"Forge1",
		"Forge2",
		"Forge3",
		"Forge4"
	};

    private void Start()
    {
	    foreach (UIButton button in boosterTypeCloseButtons) {
		    // Each close button calls OpenCloseBoosterPanel by name with its first parameter fixed
		    // to false, which also hides the details popup.
		    EventDelegate eventCloseBoosterPanel = new EventDelegate (this, "OpenCloseBoosterPanel");
		    eventCloseBoosterPanel.parameters [0].value = false;
		    EventDelegate.Set (button.onClick, eventCloseBoosterPanel);
	    }

	    foreach (UIButton button in boosterDetailsCloseButtons) {
		    EventDelegate.Set (button.onClick, () => OnCloseBoosterDetails ());
	    }

	    // Each type button passes its own array index as the booster index, so button order must
	    // match ForgeBoostersMetadata order.
	    for (int i = 0; i < boosterTypesButtons.Length; i++) {
		    EventDelegate eventBooster = new EventDelegate (this, "OnClickedBooster");
		    eventBooster.parameters [0].value = i;
		    EventDelegate.Set (boosterTypesButtons [i].onClick, eventBooster);
	    }

	    EventDelegate.Set (forgeButton.onClick, () => OnClickForge ());

	    // Price labels start at metadata entry 2: entry 2 fills label 0 with its Gold price, and
	    // entries 3 onward fill label 1 onward with Diamond prices, so both label arrays need at
	    // least Length - 2 slots.
	    for (int i = 2; i < LocalGameData.MetaData.ForgeBoostersMetadata.Length; i++) {
		    Game.Backend.DataModels.MetaData.Currency price = LocalGameData.MetaData.ForgeBoostersMetadata [i].Price;
		    int index = i - 2;
		    boosterTypePrices [index].text = (i == 2) ? price.Gold.ToString () : price.Diamond.ToString ();
		    boosterDetailsPrices [index].text = (i == 2) ? price.Gold.ToString () : price.Diamond.ToString ();
	    }
    }

    public void OnOpenBoosterPanel ()
	{
		OpenCloseBoosterPanel (true);
	}

	public void OpenCloseBoosterPanel (bool enable)
	{
		IsBoosterOpen = enable;
		panelCardBooster.SetActive (enable);
		// Opening or closing the panel always resets the details popup to hidden.
		IsBoosterDetailsOpen = false;
		popupBoosterDetails.SetActive (false);
	}

	public void OnCloseBoosterDetails ()
	{
		IsBoosterDetailsOpen = false;
		popupBoosterDetails.SetActive (false);
	}

	private void OnClickedBooster (int clickedBooster)
	{
		IsBoosterDetailsOpen = true;

		popupBoosterDetails.SetActive (true);
		_clickedBooster = clickedBooster;
		// Only the smith and price-type object at the chosen index stay active; both arrays need
		// four entries.
		for (int i = 0; i < 4; i++) {
			smiths [i].SetActive (i == _clickedBooster);
			priceTypes [i].SetActive (i == _clickedBooster);
		}

		// Indices 0 and 1 show the first pack graphic, and 2 and 3 show the second.
		cardPacks [0].SetActive (_clickedBooster <= 1);
		cardPacks [1].SetActive (_clickedBooster >= 2);

		titleLabel.text = Localization.Get (forgeTitlesTags [_clickedBooster]);
		titleLabel.color = titleColors [_clickedBooster];
		// Only index 0 is labelled as 3 cards; every other index shows 5.
		cardsAmountLabel.text = _clickedBooster == 0 ? "3" : "5";
		borderSprite.color = boosterColors[_clickedBooster];
		glowSprite.color = glowColors [_clickedBooster];

		int hours = LocalGameData.MetaData.ForgeBoostersMetadata [_clickedBooster].Interval.Hours;
		// A zero hour count shows a dash; for example, 4 shows "4H".
		timeLabel.text = hours != 0 ? hours + "H" : "-";


        // Index 0 gets its own text, 1 and 2 a rare-card guarantee, and 3 or above an ultra-rare
        // guarantee.
        if (_clickedBooster == 0)
		{
            descriptionLabel.text = LocalizationManager.GetKeys(LangKeys.Booster1Desc);
        }
        else if (_clickedBooster <= 2)
        {
            descriptionLabel.text = LocalizationManager.GetKeys(LangKeys.CardRareGuaranteed);
        }
        else 
        {
            descriptionLabel.text = LocalizationManager.GetKeys(LangKeys.CardUltraRareGuaranteed);
        }

        // For example, index 2 takes Price.Gold from entry 2, and index 3 takes Price.Diamond from
        // entry 3.
        _price = _clickedBooster <= 2 ? 
			LocalGameData.MetaData.ForgeBoostersMetadata [_clickedBooster].Price.Gold : 
			LocalGameData.MetaData.ForgeBoostersMetadata [_clickedBooster].Price.Diamond;

	}

	private void OnClickForge ()
	{
		// Index 1 is the video booster: it skips payment and hands VideoPurchaseCards to
		// AdsController as the callback.
		if(_clickedBooster == 1)
		{
			OnConfirmVideo();
		}
		else{
			// Index 3 is charged in Diamond and the others in Gold, with PurchaseCards passed as
			// the confirmation callback.
			Modals.ShowPaymentConfirmation (_price, (_clickedBooster == 3) ? Currency.Diamond : Currency.Gold, PurchaseCards, LangKeys.ConfirmPayment, LangKeys.Yes, LangKeys.No);
		}
	}

	void OnConfirmVideo()
	{
		AdsController.WatchRewardedVideo(VideoPurchaseCards, null);
	}
	void VideoPurchaseCards()
	{
		PurchaseForgeBoosterRequest (true);
	}

	private void PurchaseCards ()
	{
		PurchaseForgeBoosterRequest (false);
	}

	/// <summary>
	/// isVideo is sent to the server as the lowercase string "true" or "false".
	/// </summary>
	public void PurchaseForgeBoosterRequest (bool isVideo)
	{
		// On first play no request is sent: forge 0 is replaced locally with new ForgeData stamped
		// with the current UTC time, and the forge infos are refreshed.
		if (LocalGameData.GeneralData.FirstPlay) {
			manager.model.ForgeList [0] = new BlacksmithData.ForgeData (false, 0, DateTime.UtcNow, true);
			manager.controller.UpdateForgeInfos ();
		} else {
        new LogEventRequest ()
            .SetEventKey("PURCHASE_FORGE_BOOSTER")
            .SetEventAttribute("forgeIndex", manager.controller.CurForge)
			.SetEventAttribute("boosterType", _clickedBooster)
            .SetEventAttribute("video", isVideo.ToString().ToLower())
			.Send ((LogEventResponse x) => {
				// On an error nothing local changes; the panel has already been closed by the call
				// after Send.
				if (!x.HasErrors) {
					LocalGameData.BlacksmithData.FromGSData("blacksmith", x.ScriptData);
					LocalGameData.CurrencyData.FromGSData("balance", x.ScriptData);
                    //Track analytics
                    if(_clickedBooster == 0)
                    {
                        // Indices 0 and 1 also schedule a forge notification for the current
                        // forge; paid indices 2 and 3 only track analytics.
                        AnalyticsController.Instance.TrackForgeCurrency(AnalyticsController.ForgedType.FREE);
                        NotificationHandler.Instance.ScheduleForgeNotification(manager.controller.CurForge);
                    }
                    else if(_clickedBooster == 1)
                    {
                        AnalyticsController.Instance.TrackForgeCurrency(AnalyticsController.ForgedType.VIDEO);
                        NotificationHandler.Instance.ScheduleForgeNotification(manager.controller.CurForge);
					}
                    else if (_clickedBooster == 2)
                    {
                        AnalyticsController.Instance.TrackForgeCurrency(AnalyticsController.ForgedType.GOLD);
                    }
                    else if (_clickedBooster == 3)
                    {
                        AnalyticsController.Instance.TrackForgeCurrency(AnalyticsController.ForgedType.DIAMOND);
                    }
					// Forge infos are refreshed only when the controller already holds forge
					// objects.
					if (manager.controller.ForgeObjList != null && manager.controller.ForgeObjList.Count > 0) {
						manager.controller.UpdateForgeInfos();
                    }
				}
			});
		}
		// Runs on both branches without waiting for the server response, so the panel closes at
		// once.
		OpenCloseBoosterPanel (false);
	}
}
