/*
 * A reusable modal dialog. Each setup method fills the labels, stores up to two actions in
 * callback1 and callback2, and rebinds the positive and negative buttons, so one instance is set
 * up each time it is shown, before the player clicks. Button presses go through ConfirmCallback1
 * or ConfirmCallback2, which play a sound, close the popup through Modals and only then run the
 * stored action. For payments, the positive button first goes through CheckPayment, which compares
 * the cost with the local gold or diamond balance. Every close path, whether a button, the close
 * button or Escape, does nothing while CanBlockClose is true.
 */
using System;
using com.zaltelio.standards;
using UnityEngine;

public class PopupModal : MonoBehaviour, IClosable
{
    [SerializeField] private AudioClip confirmSound;
    [SerializeField] private AudioClip clickSound;
    
    [SerializeField] private UILabel bodyText;
    [SerializeField] private UILabel posBtnText;
    [SerializeField] private UILabel negBtnText;
    [SerializeField] private UILabel diamondCostText;
    [SerializeField] private GameObject[] diamondGOs;
    [SerializeField] private UILabel goldCostText;
    [SerializeField] private GameObject[] goldGOs;
    [SerializeField] private UIButton posBtn;
    [SerializeField] private UIButton negBtn;
    [SerializeField] private UIButton closeBtn;
    [SerializeField] private UISprite kingSprite;

    /// <summary>
    /// When true, ClosePopup returns without closing, so no button and no Escape press can dismiss
    /// the modal; the confirm paths still run their stored action after the ignored close.
    /// </summary>
    public bool CanBlockClose { get; set; }

    /// <summary>
    /// Action for the positive button, replaced by every setup method; where a setup method accepts
    /// an action, a null one falls back to ClosePopup, except in Payment, which stores
    /// confirmCallback as given.
    /// </summary>
    private Action callback1;
    /// <summary>
    /// Action for the negative button; only Payment, CoinVideo and Question assign it, so the other
    /// setups leave whatever an earlier setup of this instance stored.
    /// </summary>
    private Action callback2;

    private void Start()
    {
        // Unity's implicit bool check skips the binding when no close button is assigned, so
        // prefab variants without one still work.
        if (closeBtn)
        {
            EventDelegate.Set(closeBtn.onClick, () => ClosePopup());
        }
    }

    private void Update()
    {
        // Escape is ignored while FirstPlay is set; otherwise it goes through ClosePopup and so
        // also respects CanBlockClose.
        if (Input.GetKeyDown(KeyCode.Escape)
            && !LocalGameData.GeneralData.FirstPlay)
        {
            ClosePopup();
        }
    }

    /// <summary>
    /// Shows a warning with an OK button only.
    /// </summary>
    /// <param name="confirmCallback"></param>
    /// <param name="bodyText"></param>
    /// <param name="posBtnText"></param>
    public void Warning(Action confirmCallback, string bodyText, string posBtnText)
    {
        this.bodyText.text = bodyText;
        this.posBtnText.text = posBtnText;

        callback1 = confirmCallback ?? ClosePopup;
        
        // EventDelegate.Set replaces the button's existing listeners, so handlers bound by an
        // earlier setup of this instance do not pile up.
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
    }

    /// <summary>
    /// Shows a payment verification popup.
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="currency"></param>
    /// <param name="confirmCallback"></param>
    /// <param name="bodyText"></param>
    /// <param name="posBtnText"></param>
    /// <param name="negBtnText"></param>
    public void Payment(int cost, Currency currency, Action confirmCallback, string bodyText, string posBtnText, string negBtnText)
    {
        this.bodyText.text = bodyText;
        this.posBtnText.text = posBtnText;
        this.negBtnText.text = negBtnText;

        // Only the icons of the chosen currency stay active; a currency that is neither gold nor
        // diamond hides every icon and leaves both cost labels empty.
        foreach (var t in goldGOs)
        {
            t.SetActive(currency == Currency.Gold);
        }
        
        foreach (var t in diamondGOs)
        {
            t.SetActive(currency == Currency.Diamond);
        }
        
        goldCostText.text = currency == Currency.Gold ? cost.ToString() : string.Empty;
        diamondCostText.text = currency == Currency.Diamond ? cost.ToString() : string.Empty;

        callback1 = confirmCallback;

        // NGUI binds this delegate to CheckPayment by its method name and fills its two parameters
        // with cost and currency in that order, so renaming CheckPayment or reordering its
        // parameters breaks the positive button.
        EventDelegate onUpgradeConfirm = new EventDelegate(this, "CheckPayment");
        onUpgradeConfirm.parameters[0].value = cost;
        onUpgradeConfirm.parameters[1].value = currency;
        
        EventDelegate.Set(posBtn.onClick, onUpgradeConfirm);
        
        EventDelegate.Set(negBtn.onClick, () => ConfirmCallback2());

        // Cancelling only closes the popup: ConfirmCallback2 closes it and then runs ClosePopup
        // again as the stored action.
        callback2 = ClosePopup;
    }

    /// <summary>
    /// Checks if the player has enough gold or diamonds to perform a transaction.
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="currency"></param>
    private void CheckPayment(int cost, Currency currency)
    {
        // A balance equal to the cost is enough; for example, a cost of 100 passes with 100 gold,
        // while 99 gold closes this popup and opens the no-money popup without running callback1.
        // A currency other than gold or diamond confirms with no check.
        if (currency == Currency.Gold)
        {
            if (LocalGameData.CurrencyData.Gold >= cost)
            {
                ConfirmCallback1(true);
            }
            else
            {
                ClosePopup();
                Modals.ShowNoMoneyPopup(LangKeys.NoGold, LangKeys.Ok, LangKeys.Shop);
            }
        }
        else if (currency == Currency.Diamond)
        {
            if (LocalGameData.CurrencyData.Diamond >= cost)
            {
                ConfirmCallback1(true);
            }
            else
            {
                ClosePopup();
                Modals.ShowNoMoneyPopup(LangKeys.NoDiamond, LangKeys.Ok, LangKeys.Shop);
            }
        }
        else
        {
            ConfirmCallback1(true);
        }
    }

    /// <summary>
    /// Shows a no money popup warning.
    /// </summary>
    /// <param name="bodyText"></param>
    /// <param name="posBtnText"></param>
    /// <param name="storeBtnText"></param>
    public void NoMoney(string bodyText, string posBtnText, string storeBtnText)
    {
        this.bodyText.text = bodyText;
        this.posBtnText.text = posBtnText;
        negBtnText.text = storeBtnText;

        // Both buttons only close: the positive one through callback1 set to ClosePopup, the store
        // one after opening the store popup.
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
            
        callback1 = ClosePopup;

        EventDelegate.Set(negBtn.onClick, () =>
        {
            Modals.ShowStorePopup(true);
            ClosePopup();
        });
    }

    public void CoinVideo(int coinCost, Currency currency, Action videoCallback, 
        Action coinCallback, string bodyText)
    {
        this.bodyText.text = bodyText;
        // The coin cost goes on the negative button's label; the positive label and the cost
        // labels are left as they were.
        negBtnText.text = coinCost.ToString();
        
        for (int i = 0; i < goldGOs.Length; i++)
        {
            goldGOs[i].SetActive(currency == Currency.Gold);
        }
        
        for (int i = 0; i < diamondGOs.Length; i++)
        {
            diamondGOs[i].SetActive(currency == Currency.Diamond);
        }
        
        callback1 = videoCallback ?? ClosePopup;
        callback2 = coinCallback ?? ClosePopup;
        
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
        EventDelegate.Set(negBtn.onClick, () => ConfirmCallback2());
    }

    public void Question(Action posCallback, Action negCallback, string bodyText, string posBtnText, string negBtnText)
    {
        this.bodyText.text = bodyText;
        this.posBtnText.text = posBtnText;
        this.negBtnText.text = negBtnText;
        
        callback1 = posCallback ?? ClosePopup;
        callback2 = negCallback ?? ClosePopup;
        
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
        EventDelegate.Set(negBtn.onClick, () => ConfirmCallback2());
    }

    public void WatchVideo(Action confirmCallback, int reward)
    {
        // Only the reward label and the positive action change here; the body text and button
        // labels keep their previous values.
        goldCostText.text = $"{reward}";

        callback1 = confirmCallback ?? ClosePopup;
        
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
    }

    public void Tutorial(Action confirmCallback, King kingMood, string bodyText, string posBtnText)
    {
        this.bodyText.text = bodyText;
        this.posBtnText.text = posBtnText;
        
        // Any mood without a case keeps the sprite that was already set.
        switch (kingMood)
        {
            case King.Default:
                kingSprite.spriteName = "rei2";
                break;
            case King.Sad:
                kingSprite.spriteName = "rei3";
                break;
            case King.Surprised:
                kingSprite.spriteName = "rei1";
                break;
        }
        
        callback1 = confirmCallback ?? ClosePopup;
        
        EventDelegate.Set(posBtn.onClick, () => ConfirmCallback1());
    }

    /// <summary>
    /// Sets the texts for the body description and the positive button.
    /// </summary>
    /// <param name="newBodyText"></param>
    /// <param name="newBtnText"></param>
    public void SetTexts(string newBodyText, string newBtnText)
    {
        bodyText.text = newBodyText;
        posBtnText.text = newBtnText;
    }
    
    public void SetBodyText(string newBodyText)
    {
        bodyText.text = newBodyText;
    }
    
    public string GetBodyText()
    {
        return bodyText.text;
    }
    
    public void ToggleButton(bool enabled)
    {
        UIUtils.SetButtonChildrenStates(posBtn, enabled);
    }

    /// <summary>
    /// Plays a sound, closes the popup and invokes the first callback.
    /// </summary>
    private void ConfirmCallback1(bool _confirmPayment = false)
    {
        // Only CheckPayment passes true, which plays confirmSound with 3 in place of clickSound
        // with 1.
        if (_confirmPayment)
        {
            Singleton<SoundManager>.Instance.PlaySound(confirmSound, 3f);
        }
        else
        {
            Singleton<SoundManager>.Instance.PlaySound(clickSound, 1f);
        }
        // The popup closes before the action runs, so an action that opens another popup does so
        // after this one is gone; with CanBlockClose set the popup stays open but the action still
        // runs.
        ClosePopup();
        callback1.Invoke();
    }
    
    /// <summary>
    /// Plays a sound, closes the popup and invokes the second callback.
    /// </summary>
    private void ConfirmCallback2()
    {
        Singleton<SoundManager>.Instance.PlaySound(clickSound, 1f);
        ClosePopup();
        callback2.Invoke();
    }

    public void ClosePopup()
    {
        if (!CanBlockClose)
        {
            Modals.ClosePopup(gameObject);
        }
    }
}
