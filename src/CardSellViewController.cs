/*
 * Lists deck cards held more than four times and sends an IMPROVE_CARDS event for a chosen card
 * once payment is confirmed. Start creates one hidden UpgradeCard row per cached card model, and
 * UpdateCardInfos then shows and sizes the rows whose card quantity is above 4. _currentCardID
 * carries the clicked card from OnClickedSell to UpgradeConfirm. A successful response reloads
 * deck and balance data and rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using com.zaltelio.standards;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

public class CardSellViewController : BlacksmithElement
{
	public bool IsSellOpen
	{
		get;
		private set;
	}

	[SerializeField] private GameObject panelUpgrade;
	[SerializeField] private GameObject upgradePrefab;
	[SerializeField] private UIScrollView scrollView;
	[SerializeField] private UIGrid upgradeGrid;
	[SerializeField] private UIButton closeButton;
	[SerializeField] private GameObject noCards;
	[SerializeField] private Transform[] coins;
	[SerializeField] private Transform coinIcon;

	private int _currentCardID;
	private readonly List<UpgradeCard> upgradeCardsList = new List<UpgradeCard>();

	private void Start ()
	{
		EventDelegate.Set (closeButton.onClick, () => { CloseSell(); });

		foreach (KeyValuePair<int,CardModel> card in CachedResources.GetCachedCards ()) {
			UpgradeCard upgradeCard = NGUITools.AddChild (upgradeGrid.gameObject, upgradePrefab).GetComponent <UpgradeCard> ();
			upgradeCard.onClickedCard = OnClickedSell;
			upgradeCard.gameObject.SetActive (false);
			upgradeCardsList.Add (upgradeCard);
		}
	}

	private IEnumerator UpdateCardInfos ()
	{
		// Waits for the end of the frame so the panel width reflects the newly activated layout.
		yield return new WaitForEndOfFrame ();
		bool canShowNoCardsText = true;
		int itemsWidth = (int)scrollView.GetComponent<UIPanel> ().width - 20;
		// For example, a panel width of 700 gives itemsWidth 680; 680 / 3.43 floors to 198, plus
		// 30 makes a cell height of 228.
		upgradeGrid.cellHeight = (Mathf.FloorToInt (itemsWidth / 3.43f) + 30);

		foreach (CardData card in LocalGameData.DeckData.TotalCardsList) {
			// Rows are matched by CardID - 1, so ID 1 uses the first row created in Start.
			int index = card.CardID - 1;
			upgradeCardsList [index].gameObject.SetActive (card.Quantity > 4);
			if (upgradeCardsList [index].gameObject.activeSelf) {
				upgradeCardsList [index].SetInfos (card.Model);
				upgradeCardsList [index].GetComponent<UIWidget> ().width = itemsWidth;
				foreach (UIWidget widget in upgradeCardsList [index].GetComponentsInChildren<UIWidget> ())
					widget.UpdateAnchors ();
			}
			if (card.Quantity > 4)
				canShowNoCardsText = false;
		}
		// The no-cards text shows only when no card has more than 4 copies.
		noCards.SetActive (canShowNoCardsText);
		scrollView.ResetPosition ();
		upgradeGrid.Reposition ();
	}

	public void OpenSell ()
	{
		IsSellOpen = true;
		panelUpgrade.SetActive (true);
		StartCoroutine (UpdateCardInfos ());
		manager.view.ShowHideHeading (true);
	}

	public void CloseSell ()
	{
		IsSellOpen = false;
		panelUpgrade.SetActive (false);
		manager.view.ShowHideHeading (false);
	}

	private void OnClickedSell (int cardId, int curLevel, bool isDiamondCost)
	{
		_currentCardID = cardId;
		Currency currency = isDiamondCost ? Currency.Diamond : Currency.Gold;
		// The cost comes from CardLevels at the card's current level, in Diamond or Gold as the
		// row reports.
		int cost = isDiamondCost ? 
			LocalGameData.MetaData.CardLevels [curLevel].Diamond : 
			LocalGameData.MetaData.CardLevels [curLevel].Gold;
		Modals.ShowPaymentConfirmation (cost, currency, UpgradeConfirm, LangKeys.ConfirmPayment, LangKeys.Yes, LangKeys.No);
	}

	private void UpgradeConfirm ()
	{
		new LogEventRequest ()
			.SetEventKey ("IMPROVE_CARDS")
			.SetEventAttribute ("cardId", _currentCardID)
			.Send ((LogEventResponse x) => {
				if (!x.HasErrors) {
					LocalGameData.DeckData.FromGSData ("deck", x.ScriptData);
					LocalGameData.CurrencyData.FromGSData ("balance", x.ScriptData);
					AnalyticsController.Instance.TrackDestroyCards(_currentCardID);
					StartCoroutine (UpdateCardInfos ());
				} else {
					UnityEngine.Debug.Log (x.JSONString);
				}
			});
	}
}
