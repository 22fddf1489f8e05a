/*
 * Fills a hero information panel from a HeroStats record and the hero's current level, and offers
 * either a diamond purchase or a level upgrade for that hero. ShowDescription writes the labels,
 * then SetHitType, SetResistences and SetAttackStyle fill the attack, resistance and style rows,
 * and SetPurchaseInfo sets the rarity price when buying is allowed. The hero id, faction, prices
 * and upgrade currency stored there are read later by the buy and upgrade buttons. Those buttons
 * go through a payment confirmation modal and then send a GameSparks LogEventRequest. A successful
 * response reloads local data, raises OnConfirmPurchase or onImprove, and ends in Close, which
 * either calls onClose or hides the panel.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;

public class HeroDescriptionHandler : MonoBehaviour
{
    /// <summary>
    /// Invoked with the bought hero's faction after the server accepts a purchase.
    /// </summary>
    public Action<Faction> OnConfirmPurchase;

    public event Action onImprove;

    public Action onClose;

    /// <summary>
    /// Inspector flag read once in Start to show or hide the hire button.
    /// </summary>
    [SerializeField] private bool canShowHire;

    [SerializeField] private GameObject panelHeroInfo;
    [SerializeField] private UILabel heroName;
    [SerializeField] private UISprite atkIcon;
    [SerializeField] private UILabel atkStyle;
    [SerializeField] private UILabel hp;
    [SerializeField] private UILabel block;
    [SerializeField] private GameObject hitIcon;
    [SerializeField] private GameObject healIcon;
    [SerializeField] private UILabel hitTitle;
    [SerializeField] private UILabel hit;
    [SerializeField] private UILabel[] resistenceTitles;
    [SerializeField] private UILabel[] resistenceValues;
    [SerializeField] private UILabel speed;
    [SerializeField] private UILabel critical;
    [SerializeField] private UILabel skill;
    [SerializeField] private UILabel heroDesc;

    [SerializeField] private UILabel price;
    [SerializeField] private GameObject priceGoldIcon;
    [SerializeField] private GameObject hireButton;

    [Header("PURCHASE RELATED")]
    [SerializeField] private GameObject priceDiamondIcon;
    [SerializeField] private UIButton buyButton;

    [Header("UPGRADE RELATED")]
    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UILabel upgradeLabel;
    [SerializeField] private UIButton upgradeButton;
    [SerializeField] private GameObject[] currencyIcons;


    /// <summary>
    /// Index 0 colours diamond prices (purchases and diamond upgrades); index 1 colours the others.
    /// </summary>
    [SerializeField] Color[] currencyColors;

    /// <summary>
    /// These fields are written by ShowDescription and its helpers and read by the click handlers,
    /// so a buy or upgrade acts on the hero shown last.
    /// </summary>
    Faction heroFaction;
    Currency currentCurrency;
    int heroID;
    int purchasePrice;
    int upgradePrice;

    void Start ()
    {
        hireButton.SetActive (canShowHire);
        EventDelegate.Set (buyButton.onClick, ()=> OnClickedBuy ());
        EventDelegate.Set (upgradeButton.onClick, ()=> OnClickedUpgrade ());
    }

    void Update ()
    {
        // Escape closes the panel in every state except first play.
        if (Input.GetKeyDown (KeyCode.Escape) && !LocalGameData.GeneralData.FirstPlay) {
            Close ();
        }
    }

    public void Close ()
    {
        // The loading popup is closed here, so both request callbacks rely on Close to remove the
        // loading shown before sending.
        Modals.CloseLoading ();

        if(onClose != null){
            onClose ();
        }else{
            panelHeroInfo.SetActive(false);
        }
    }

    public void ShowDescription (HeroStats _stats, string atkIconName, bool isCaravan, bool _canShowBuy = false)
    {
        // Marks a popup as open in Modals, which other screens check before handling Escape.
        Modals.Instance.isPopupOpen = true;

        // curLevel is zero-based. The label shows curLevel + 1, and stats scale by curLevel/10, so
        // HP 100 at curLevel 3 shows floor(100 × 1.3) = 130.
        int curLevel = LocalGameData.HeroData.GetCurrentLevel (_stats.heroID);

        heroID = _stats.heroID;
        heroName.text   = _stats.heroName;
        hp.text         = Mathf.FloorToInt(_stats.HP * (1f+(curLevel/10f))).ToString();
        atkIcon.spriteName = atkIconName;
        block.text      = _stats.blockChance.ToString () + "% " + LocalizationManager.GetKeys (LangKeys.Chance);
        // An attack delay of 999 or more is shown as a dash.
        speed.text      = _stats.attackDelay >= 999f? "-" : _stats.attackDelay.ToString ();
        critical.text   = _stats.criticalChance.ToString() + " / " + _stats.criticalMultiplier + "%";
        skill.text      = _stats.skill;
        heroDesc.text   = _stats.description;
        price.text      = _stats.price.ToString ();
        // The gold price icon is shown only for caravan heroes.
        priceGoldIcon.SetActive (isCaravan);

        SetHitType (_stats, curLevel);

        SetResistences (_stats);

        SetAttackStyle (_stats);
        price.color = (_canShowBuy)? currencyColors [0] : currencyColors [1];

        priceDiamondIcon.SetActive (_canShowBuy);
        buyButton.gameObject.SetActive (_canShowBuy);

        if (_canShowBuy) {
            // SetPurchaseInfo overwrites the price label written above with the rarity price.
            SetPurchaseInfo (_stats);
        }

        // Mostra opção melhorar
        bool _canUpdate = !isCaravan && !_canShowBuy ;
        // An upgrade is offered only when neither caravan mode nor purchase mode applies. In that
        // case the price label is hidden, and the level label and upgrade button are shown
        // instead.
        price.gameObject.SetActive (!_canUpdate);
        levelLabel.gameObject.SetActive (_canUpdate);
        upgradeButton.gameObject.SetActive (_canUpdate);

        if (_canUpdate) {
            levelLabel.text = LocalizationManager.GetKeys(LangKeys.Level) + " " + (curLevel + 1);

            // HeroLevels is indexed by curLevel. From curLevel 29 on no upgrade button is shown,
            // so the label tops out at level 30 through this panel.
            if (curLevel < 29)
            {
                // The steps from curLevel 8, 18 and 28 (labels 9, 19 and 29) cost diamonds; every
                // other step costs gold from the same HeroLevels entry.
                bool isDiamondUpgrade = curLevel == 8 || curLevel == 18 || curLevel == 28;
                currentCurrency = isDiamondUpgrade ? Currency.Diamond : Currency.Gold;
                upgradePrice = isDiamondUpgrade ? LocalGameData.MetaData.HeroLevels[curLevel].Diamond : LocalGameData.MetaData.HeroLevels[curLevel].Gold;
                upgradeLabel.color = isDiamondUpgrade? currencyColors[0] : currencyColors [1];
                upgradeLabel.text = upgradePrice.ToString();
                currencyIcons [0].SetActive (!isDiamondUpgrade);
                currencyIcons [1].SetActive (isDiamondUpgrade);

                // Only hero experience decides whether the button is enabled. It turns on when
                // HeroExp divided by the level's HeroExp reaches 1; for example 150 / 120 = 1.25
                // enables it and 90 / 120 = 0.75 disables it.
                bool _canPay = (float)LocalGameData.CurrencyData.HeroExp / (float)LocalGameData.MetaData.HeroLevels[curLevel].HeroExp >= 1f;
                UIUtils.SetButtonChildrenStates(upgradeButton, _canPay);
            }
            else {
                upgradeButton.gameObject.SetActive(false);
            }
        }
    }

    void SetHitType (HeroStats _stats, int curLevel)
    {
        string hitTitleAux = string.Empty;
        string modifierText = string.Empty;

        // The title, the icon and the modifier text come from the first attack order only, so the
        // array needs at least one entry. Every order adds one value to the slash-separated list.
        HeroAttack.AttackOrder[] attackOrders = _stats.HeroAttack.attackOrder;

        if (attackOrders[0].type == HeroAttack.AttackType.HIT)
        {
            hitTitleAux = LocalizationManager.GetKeys(LangKeys.Hit);
            hitIcon.SetActive (true);
            healIcon.SetActive(false);

            if (attackOrders [0].modifier != Modifier.NONE) {
                modifierText = "(" + Localization.Get (attackOrders [0].modifier.ToString (), true) + ")";
            }

        }
        else
        {
            hitIcon.SetActive (false);
            healIcon.SetActive (true);
            hitTitleAux = LocalizationManager.GetKeys (LangKeys.Heal);
        }

        hitTitle.text = hitTitleAux + " " + modifierText;

        StringBuilder attacksValues = new StringBuilder ();

        for (int i = 0; i < attackOrders.Length; i++) {
            if (i > 0) {
                attacksValues.Append ("/");
            }

            HeroAttack.AttackOrder currentAttack = attackOrders [i];
            // Worked example: attackValue 20 at curLevel 5 gives floor(20 × 1.5) = 30. A
            // multiplier of 1.5 with modifier 2 then gives floor(47) = 47, and a second order with
            // 0.5 and 0 gives 15, so the label reads "47/15".
            int attackBonus = Mathf.FloorToInt(_stats.attackValue * (1f + (curLevel/10f)));
            int finalValue = Mathf.FloorToInt (attackBonus * currentAttack.valueMultiplier + currentAttack.valueModifier);
            attacksValues.Append (finalValue.ToString ());
        }

        hit.text = attacksValues.ToString ();
    }

    void SetResistences (HeroStats _stats)
    {
        Resistence[] resistences = _stats.resistences;
        string reductionValue = string.Empty;
        // Exactly three rows are always filled, so both label arrays need at least three entries.
        // Rows past the hero's resistances show dashes, and the first such row is titled
        // Resistence.
        for (int i = 0; i < 3; i++) {
            if (i > resistences.Length - 1) {
                resistenceTitles [i].text = (i == 0) ? LocalizationManager.GetKeys (LangKeys.Resistence) : "-";
                resistenceValues [i].text = "-";
            } else {
                // reduction is a damage multiplier turned into a percent. 0.75 gives 25, shown as
                // 25% Resistence; 1.25 gives -25, shown as 25% Weakness; a result of 0 takes the
                // Immune title.
                int _reduction = Mathf.RoundToInt((1 - resistences[i].reduction) * 100);
                if (_reduction > 0) {
                    reductionValue = _reduction + "% ";
                    resistenceTitles [i].text = LocalizationManager.GetKeys (LangKeys.Resistence);
                } else if (_reduction < 0) {
                    reductionValue = Mathf.Abs(_reduction) + "% ";
                    resistenceTitles [i].text = LocalizationManager.GetKeys (LangKeys.Weakness);
                } else {
                    // An immune row shows no percentage.
                    reductionValue = string.Empty;
                    resistenceTitles [i].text = LocalizationManager.GetKeys (LangKeys.Immune);
                }

                resistenceValues [i].text = reductionValue + Localization.Get (resistences [i].attackModifier.ToString (), true);
            }
        }
    }

    void SetAttackStyle (HeroStats _stats)
    {
        switch (_stats.attackType) {
        case HeroAttackType.MELEE:
            atkStyle.text = LocalizationManager.GetKeys (LangKeys.Melee);
            break;
        case HeroAttackType.RANGED:
        // Both ranged types share the Ranged label.
        case HeroAttackType.ONLY_RANGED:
            atkStyle.text = LocalizationManager.GetKeys (LangKeys.Ranged);
            break;
        case HeroAttackType.SPECIAL:
            atkStyle.text = LocalizationManager.GetKeys (LangKeys.Special);
            break;
        case HeroAttackType.NONE:
            atkStyle.text = string.Empty;
            break;
        // An unknown type only logs, leaving the label's previous text in place.
        default:
            Debug.Log ("There's something wrong! HeroAttackType not found!");
            break;
        }
    }

    void SetPurchaseInfo (HeroStats _stats)
    {
        // Prices come from BatlURL per rarity. A rarity not listed here leaves purchasePrice as it
        // was for the previous hero.
        switch (_stats.rarity)
        {
            case Rarity.Common:
            purchasePrice = BatlURL.priceCommonHero;
            break;
            case Rarity.Rare:
            purchasePrice = BatlURL.priceRareHero;
            break;
            case Rarity.UltraRare:
            purchasePrice = BatlURL.priceUltraRareHero;
            break;
            case Rarity.Legendary:
            purchasePrice = BatlURL.priceLegendaryHero;
            break;
        }

        heroFaction = _stats.faction;

        // The buy button's label and the main price label both show the rarity price.
        buyButton.GetComponentInChildren<UILabel> ().text = purchasePrice.ToString ();
        price.text = purchasePrice.ToString ();
    }

    private void OnClickedBuy()
    {
        // Purchases are always paid in diamonds, whatever the upgrade currency is.
        Modals.ShowPaymentConfirmation (purchasePrice, Currency.Diamond, PurchaseConfirm);
    }

    private void OnClickedUpgrade()
    {
        // Uses the price and currency computed by the last ShowDescription call.
        Modals.ShowPaymentConfirmation(upgradePrice, currentCurrency, UpgradeConfirm);
    }

    private void PurchaseConfirm()
    {
        // The loading popup stays up until the response arrives; both branches end in Close, which
        // hides it.
        Modals.ShowLoadingPopup ();
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey("ADD_HERO")
            .SetEventAttribute("heroId", heroID)
            .Send((x) =>
                {
                    if (!x.HasErrors)
                    {
                        // The hero and caravan lists are replaced from the response's script data,
                        // while the diamonds are deducted locally by purchasePrice.
                        LocalGameData.HeroData.FromGSData("heroes", x.ScriptData);
                        LocalGameData.CaravanData.FromGSData("caravan", x.ScriptData);
                        LocalGameData.CurrencyData.RemoveDiamond(purchasePrice);

                        // The number of distinct heroes after the purchase is submitted as a
                        // leaderboard score.
                        var _count = LocalGameData.HeroData.AllHeroes.Distinct()
                            .Count();
                        com.zaltelio.standards.GamePlatform.SubmitScore("YOUR_LEADERBOARD_ID", _count);

                        if(OnConfirmPurchase != null){
                            OnConfirmPurchase(heroFaction);
                        }

                        Close();
                    }
                    else
                    {
                        Close ();
                        Debug.Log("Hero not found in database");
                    }
                });
    }

    private void UpgradeConfirm()
    {
        Modals.ShowLoadingPopup ();
        new GameSparks.Api.Requests.LogEventRequest()
            .SetEventKey ("IMPROVE_HERO")
            .SetEventAttribute ("heroId", heroID)
            .Send ((x) => {
                if (!x.HasErrors) {
                    LocalGameData.HeroData.FromGSData ("heroes", x.ScriptData);
                    // Unlike a purchase, an upgrade takes the new balance from the response
                    // instead of deducting it locally.
                    LocalGameData.CurrencyData.FromGSData ("balance", x.ScriptData);

                    if (onImprove != null) {
                        onImprove ();
                    }

                    Close ();
                } else {
                    // On error the panel stays open and the loading popup closes.
                    Debug.Log (x.JSONString);
                    Modals.CloseLoading ();
                }
            });
    }
}
