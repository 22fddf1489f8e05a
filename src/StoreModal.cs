/*
 * Store popup that fills gold, diamond and promo pack buttons and mirrors the player's currency
 * and level. Opening it subscribes the money display to currency changes and schedules a table
 * layout. Start then fills each pack, and the promo section is shown only while a combo pack is
 * available. A weekend roll creates a new combo at most once every five days, and buying the promo
 * pack clears it through CheckPromoPack.
 */
using com.zaltelio.standards;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;

public class StoreModal : MonoBehaviour, IClosable
{
    #region Variables

    [SerializeField] private GameObject sectionPromo;

    [SerializeField] private StorePack[] goldPacks;
    [SerializeField] private StorePack[] diamondPacks;

    [SerializeField] private StorePack promoPack;

    [SerializeField] private UILabel goldLabel;
    [SerializeField] private UILabel diamondLabel;
    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UISprite levelBarSprite;

    [SerializeField] private int[] goldPackCosts;
    [SerializeField] private int[] goldPackRewards;

    private UITable mTable;

    #endregion

    #region MonoBehavior Callbacks
    private void OnEnable()
    {
        Invoke("Reposition", 0.1f);

        LocalGameData.CurrencyData.OnChangeMoney += RefreshMoneyDisplay;
        // Fills the labels at once with the current values instead of waiting for the next change
        // event.
        RefreshMoneyDisplay(LocalGameData.CurrencyData.Gold, LocalGameData.CurrencyData.Diamond, LocalGameData.CurrencyData.HeroExp, LocalGameData.CurrencyData.PlayerLevel, LocalGameData.CurrencyData.PlayerExp);
    }

    private void Start()
    {
        UpdateGoldPacks();
        UpdateDiamondPacks();
        UpdatePromoPacks();
    }

    private void Update()
    {
			if (Input.GetKeyDown (KeyCode.Escape) && !LocalGameData.GeneralData.FirstPlay) {
				ClosePopup ();
			}
			// Shift+Ctrl+Backspace closes the SA_InApps_EditorUIController window if one is
			// present.
			if (Input.GetKey (KeyCode.LeftShift) && Input.GetKey (KeyCode.LeftControl) && Input.GetKeyDown (KeyCode.Backspace)) {
				var im = FindObjectOfType<SA_InApps_EditorUIController> ();
				if (im) {
					im.Close ();
				}
			}
    }
    #endregion


    #region Public Methods

    public void UpdatePromoPacks()
    {
        // A new combo is rolled only on Saturday or Sunday, and only when five or more days have
        // passed since the last roll; otherwise any stored combo is shown. Example: after a
        // Saturday roll, the next Saturday (7 days) qualifies but the Sunday (1 day) does not.
        if (System.DateTime.Today.DayOfWeek == System.DayOfWeek.Saturday || System.DateTime.Today.DayOfWeek == System.DayOfWeek.Sunday)
        {
            if ((System.DateTime.Today - LocalSaveData.LocalData.ComboGeneratedTime).TotalDays >= 5)
            {
                // The integer overload excludes the max, so the pack index is 0 to 4, matching
                // defaultPrices 6 to 10.
                int generatedInt = Random.Range(0, 5);

                LocalSaveData.LocalData.ComboPack = generatedInt;
                LocalSaveData.LocalData.IsComboPackAvailable = true;
                LocalSaveData.LocalData.ComboGeneratedTime = System.DateTime.Today;
                LocalSaveData.LocalData.CanShowPromoAlert = true;

                ShowPromoPack(generatedInt);

                return;
            }
        }

        CheckPromoPack();
    }

    public void CheckPromoPack()
    {
        if (LocalSaveData.LocalData.IsComboPackAvailable)
        {
            ShowPromoPack(LocalSaveData.LocalData.ComboPack);
        }
        else
        {
            sectionPromo.SetActive(false);
            Reposition();
        }
    }

    private void ShowPromoPack(int i)
    {
        sectionPromo.SetActive(true);
        var comboPacks = LocalGameData.VirtualGoodsData.ComboPacks;

        // The promo section is always switched on here, but the pack's labels are filled only
        // while the store object itself is active.
        if (gameObject.activeSelf)
        {
            promoPack.SetPackInfos(LocalGameData.CurrencyData.GetCalculatedBonus(comboPacks[i].Gold),
            LocalGameData.CurrencyData.GetCalculatedBonus(comboPacks[i].Diamond), 0, Currency.Money,
            comboPacks[i].ProductId, BatlURL.defaultPrices[i+6]);
        }

        CheckShowAlert();
        Reposition();
    }

    private void CheckShowAlert()
    {
        if (LocalSaveData.LocalData.CanShowPromoAlert)
        {
            HeadingUI headingUI = FindObjectOfType<HeadingUI>();
            if (headingUI != null)
            {
                headingUI.AlertIcon.SetActive(true);
            }
        }
    }

	public void ClosePopup(){
		Modals.ClosePopup (this.gameObject);
	}
    #endregion


    #region Private Methods
    /// <summary>
    /// The table is looked up lazily, inactive ones included, because Reposition may run through
    /// Invoke or CheckPromoPack before Start, while the store is still hidden.
    /// </summary>
    private void Reposition()
    {
        if (mTable == null)
        {
            mTable = gameObject.GetComponentInChildren<UITable>(true);
        }

        mTable.Reposition();
    }

    private void RefreshMoneyDisplay(int gold, int diamond, int heroExp = 0, int playerLevel = 0, int playerExp = 0)
    {
        goldLabel.text = gold.ToString();
        diamondLabel.text = diamond.ToString();
        levelLabel.text = playerLevel.ToString();

        // Each level takes 5 experience. Example: level 3 with 12 experience gives 12 - 10 = 2,
        // filling the bar to 0.4.
        int currentExp = playerExp - (5 * (playerLevel - 1));
        levelBarSprite.fillAmount = currentExp / 5f;
    }

    private void UpdateGoldPacks()
    {
        // Only the first three gold packs, costs and rewards are used. These packs are paid in
        // diamonds, so no product ID or price is passed.
        for (int i = 0; i < 3; i++)
        {
            goldPacks[i].SetPackInfos(LocalGameData.CurrencyData.GetCalculatedBonus(goldPackRewards[i]), 0, goldPackCosts[i], Currency.Diamond);
        }
    }

    private void UpdateDiamondPacks()
    {
        var diamondPackValues = LocalGameData.VirtualGoodsData.DiamondPacks;

        // Each of the six diamond packs is priced in money with its product ID, and its fallback
        // price comes from defaultPrices 0 to 5.
        for (int i = 0; i < 6; i++)
        {
            diamondPacks[i].SetPackInfos(0, LocalGameData.CurrencyData.GetCalculatedBonus(diamondPackValues[i].Diamond), 0, Currency.Money, diamondPackValues[i].ProductId, BatlURL.defaultPrices[i]);
        }
    }
    #endregion
}
