/*
 * Plays the reveal of cards collected from a forge. OnCollectBoosters either uses the model's
 * cardsList on first play or sends COLLECT_FORGE_BOOSTER and reads card IDs from the response;
 * either way the current forge is set idle and OpenCollectPanel starts the CollectAnim coroutine.
 * The animation enlarges the pack and then fills up to five prebuilt slots. Each click on a slot
 * reveals one card, and when the clicks reach cardsAmount the close button appears after a short
 * delay. RushForge pays in Diamond through a RUSH_FORGE event, then collects and cancels the
 * pending Android notification for that forge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.zaltelio.standards;
using Game.Backend.DataModels;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

public class CardCollectViewController : BlacksmithElement
{
	public bool IsCollectOpen
	{
		get;
		private set;
	}

	[SerializeField] private GameObject collectPanel;
	[SerializeField] private GameObject[] collectCards;
	[SerializeField] private GameObject[] collectParticles;
	[SerializeField] private ParticleSystem cardPackParticle;
	[SerializeField] private GameObject[] cardPacks;
	[SerializeField] private UISprite[] cardsGlows;
	[SerializeField] private AudioClip[] cardSounds;
	[SerializeField] private UIButton closeCollectButton;
	[SerializeField] private Color[] glowColors;

	public UIButton CloseCollectButton
	{
		get
		{
			return closeCollectButton;
		}
	}

	/// <summary>
	/// One ActionCard per collect slot, cached in Start; the fixed size of 5 caps how many cards a
	/// reveal can show.
	/// </summary>
	private ActionCard[] actionCards = new ActionCard[5];

	/// <summary>
	/// Pack graphic chosen by OpenCollectPanel and animated by CollectAnim.
	/// </summary>
	private GameObject currentCardPack;
	/// <summary>
	/// Clicks counted during the current reveal; it is reset to 0 only when the close button is
	/// activated.
	/// </summary>
	private int collectCount;
	/// <summary>
	/// Card count of the current reveal, which sets how many slots CollectAnim fills and how many
	/// clicks finish the reveal.
	/// </summary>
	private int cardsAmount;

	private void Start()
	{
		EventDelegate.Set (closeCollectButton.onClick, () => CloseCollectPanel ());

		// The panel is active while the slots are prepared, because GetComponentInChildren skips
		// inactive objects; it is hidden again at the end.
		collectPanel.SetActive (true);
		for (int i = 0; i < 5; i++) {
			GameObject go = collectCards [i];
			ActionCard actionCard = go.GetComponentInChildren<ActionCard> ();
			actionCard.ToggleCardInteractiom(false, true);
			actionCards [i] = actionCard;
			// go is declared inside the loop, so each lambda captures its own slot.
			EventDelegate.Set (go.GetComponent<UIButton> ().onClick, () => OnClickedCollectCard (go.transform));
			go.GetComponent<Animator> ().enabled = false;
			go.SetActive (false);
		}
		collectPanel.SetActive (false);
	}

	public void OnCollectBoosters ()
	{
		// The loading popup is closed by OpenCollectPanel on success, or at once on a server
		// error.
		Modals.ShowLoadingPopup ();
		if (LocalGameData.GeneralData.FirstPlay) {
			// On first play forge 0 is reset locally, and the cards come from the model's
			// cardsList instead of the server.
			manager.model.ForgeList [0] = new BlacksmithData.ForgeData (false, -1, DateTime.UtcNow, true);
            SetForgeIdleStatus ();
			OpenCollectPanel (manager.model.cardsList);
			return;
		}

		new LogEventRequest ()
			.SetEventKey ("COLLECT_FORGE_BOOSTER")
			.SetEventAttribute ("forgeIndex", manager.controller.CurForge)
			.Send ((LogEventResponse x) => {
				if (!x.HasErrors) {
					LocalGameData.CurrencyData.FromGSData ("balance", x.ScriptData);
					LocalGameData.BlacksmithData.FromGSData ("blacksmith", x.ScriptData);
					LocalGameData.DeckData.FromGSData ("deck", x.ScriptData);
					// The score submitted is the deck's total card count after this response has
					// updated it.
					GamePlatform.SubmitScore ("MOST_CARDS_LEADERBOARD_ID", LocalGameData.DeckData.TotalCardsList.Length);

					// cards is a lazy LINQ query over the response's cardID values; Any, ToList
					// and StoreNewCards each enumerate it again.
					IEnumerable<int> cards = x.ScriptData.GetGSDataList ("cards").Select (gs => Convert.ToInt32 (gs.BaseData ["cardID"]));

					// Any single Legendary card among the collected IDs unlocks the achievement.
					if (cards.Any (c => CachedResources.GetCachedCards () [c].rarity == Rarity.Legendary))
					{
						GamePlatform.UnlockAchievement("ULTRA_RARE_CARD_ACHIEVEMENT_ID");
					}

					SetForgeIdleStatus ();
					// Only the server path records the cards as new; the first-play path skips
					// StoreNewCards.
					OpenCollectPanel (cards.ToList()); StoreNewCards (cards);
                } else {
					Modals.CloseLoading ();
				}
            });
    }

	public void OnClickedFinish (int _cost)
	{
		// The caller supplies _cost, which is charged in Diamond, with RushForge passed as the
		// confirmation callback.
		Modals.ShowPaymentConfirmation (_cost, Currency.Diamond, RushForge, LangKeys.ConfirmPayment, LangKeys.Yes, LangKeys.No);
	}

	private void RushForge ()
	{
		Modals.ShowLoadingPopup ();
		new LogEventRequest ()
			.SetEventKey ("RUSH_FORGE")
			.SetEventAttribute ("forgeIndex", manager.controller.CurForge)
			.Send ((LogEventResponse x) => {
				if (!x.HasErrors) {
					LocalGameData.CurrencyData.FromGSData ("balance", x.ScriptData);
					LocalGameData.BlacksmithData.FromGSData ("blacksmith", x.ScriptData);
					// Collection then runs through OnCollectBoosters, which shows its own loading
					// popup and sends its own request.
					OnCollectBoosters ();

					List<LocalNotificationTemplate> localNotifications = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.LoadPendingNotifications(false);
					// Cancels each pending Android notification whose id matches the ID saved for
					// the current forge.
					for(int i = 0; i < localNotifications.Count; i ++) {
						if (localNotifications[i].id == LocalSaveData.LocalData.ForgeNotificationIDs[manager.controller.CurForge]) {
							SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance.CancelLocalNotification(localNotifications[i].id, true);
						}
					}
				} else {
					Modals.CloseLoading ();
				}
			});
	}


	/// <summary>
	/// Marks the current forge idle and hides its animation, alert and timer label; all four arrays
	/// are indexed by CurForge.
	/// </summary>
	private void SetForgeIdleStatus ()
	{
		manager.controller.ForgeObjList [manager.controller.CurForge].CurrentForgeStatus = ForgeObj.ForgeStatus.IDLE;
		manager.view.ForgeAnims [manager.controller.CurForge].SetActive (false);
		manager.view.SmithAlerts [manager.controller.CurForge].SetActive (false);
		manager.view.SmithTimeLabels [manager.controller.CurForge].gameObject.SetActive (false);
	}

	/// <summary>
	/// Appends the IDs to the saved NewCardsID list and assigns the list back to LocalData;
	/// duplicate IDs are kept.
	/// </summary>
	private void StoreNewCards (IEnumerable<int> _list)
	{
		var newCards = LocalSaveData.LocalData.NewCardsID;
		newCards.AddRange (_list);
		LocalSaveData.LocalData.NewCardsID = newCards;
	}

	private void OpenCollectPanel (List<int> _gottenCards)
	{
		Modals.CloseLoading ();
		IsCollectOpen = true;
		collectPanel.SetActive (true);
		cardsAmount = _gottenCards.Count ();
		// Up to 3 cards use the first pack graphic and more cards use the second; for example, 5
		// cards pick cardPacks[1].
		cardPacks [0].SetActive (cardsAmount <= 3);
		cardPacks [1].SetActive (cardsAmount > 3);
		currentCardPack = cardsAmount <= 3 ? cardPacks [0] : cardPacks [1];
		StartCoroutine (CollectAnim (_gottenCards));
	}

	private void CloseCollectPanel ()
	{
		IsCollectOpen = false;
		collectPanel.SetActive (false);
		closeCollectButton.gameObject.SetActive (false);
		// Restores each slot's sprite, collider and disabled Animator so the next reveal starts
		// from the same state Start left.
		for (int i = 0; i < collectCards.Length; i++) {
			collectCards [i].GetComponent<UISprite> ().enabled = true;
			collectCards [i].GetComponent<BoxCollider> ().enabled = true;
			collectCards [i].GetComponent<Animator> ().enabled = false;
			collectCards [i].SetActive (false);
		}
	}

    /// <summary>
    /// The pack is reset, then scaled to 1.5 over one second and hidden. Each slot then gets a card
    /// with an x scale of 0 and a glow by rarity, and the slot Animators are enabled one by one,
    /// 0.3 seconds apart.
    /// </summary>
    private IEnumerator CollectAnim (List<int> _gottenCards)
	{
		yield return new WaitForSeconds (0.1f);
		currentCardPack.transform.localPosition = Vector3.zero;
		currentCardPack.transform.localScale = Vector3.one;
		iTween.MoveTo (currentCardPack, Vector3.zero, 1f);
		iTween.ScaleTo (currentCardPack, new Vector3 (1.5f, 1.5f, 1f), 1f);
		yield return new WaitForSeconds (1f);
		currentCardPack.SetActive (false);

		cardPackParticle.Play ();
		for (int i = 0; i < cardsAmount; i++) {
			GameObject go = collectCards [i];
			go.SetActive (true);
			go.GetComponent<UIWidget> ().height = go.transform.parent.GetComponent<UIWidget> ().height;
			go.transform.position = Vector3.zero;
			TweenPosition tweenPos = TweenPosition.Begin (go, 0.2f, Vector3.zero);
			tweenPos.method = UITweener.Method.EaseOut;
			// Slots fill from the end of the list: with 5 cards, slot 0 shows _gottenCards[4] and
			// slot 4 shows _gottenCards[0].
			int reverse = cardsAmount - 1 - i;
			int cardId = _gottenCards [reverse];
			actionCards [i].SetVisuals (CachedResources.GetCachedCards () [cardId]);
			// An x scale of 0 hides the card face until OnClickedCollectCard tweens it back to 1.
			actionCards [i].transform.localScale = new Vector3 (0, 1, 1);
			// The rarity's integer value indexes glowColors, so there must be one color per rarity
			// value.
			cardsGlows [i].color = (glowColors [(int)actionCards [i].CardVisual.Card.rarity]);
		}

		yield return new WaitForSeconds (0.1f);
		for (int i = 0; i < cardsAmount; i++) {
			yield return new WaitForSeconds (0.3f);
			collectCards [i].GetComponent<Animator> ().enabled = true;
		}
	}

	private void OnClickedCollectCard (Transform sender)
	{
		Vector3 pos = sender.position;
		pos.z = -1;
		// The same rarity value indexes both collectParticles and cardSounds.
		int rarity = (int)sender.GetComponentInChildren<ActionCardVisual> ().Card.rarity;

		GameObject particle = Instantiate (collectParticles [rarity], pos, Quaternion.identity);
		Destroy (particle, 2f);

		SoundManager.Instance.PlaySound (cardSounds [rarity], 1f);

		// Disabling the sprite and collider keeps a second click on the same slot from counting
		// again.
		sender.GetComponent<UISprite> ().enabled = false;
		sender.GetComponent<BoxCollider> ().enabled = false;
		TweenScale.Begin (sender.GetChild (0).gameObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

		collectCount++;
		// Once every card has been clicked, the close button appears after half a second.
		if (collectCount == cardsAmount)
			StartCoroutine (WaitActivateCloseButton ());
	}

	private IEnumerator WaitActivateCloseButton ()
	{
		yield return new WaitForSeconds (0.5f);
		collectCount = 0;
		closeCollectButton.gameObject.SetActive (true);
	}
}
