/*
 * Drives the top bar of a screen. It shows gold, diamonds, the player level and a level progress
 * bar, and it hosts the back, store and rewarded-video buttons. OnEnable subscribes the money
 * display to currency changes and OnDisable removes it, so the labels follow every OnChangeMoney
 * while the bar is active. The video button opens a confirmation modal and then a rewarded ad that
 * is handed GiveReward, which credits the gold computed at click time and moves the next video
 * five minutes ahead. During first play the buttons and the Escape shortcut stay disabled and the
 * display starts at zero.
 */
using System;
using com.zaltelio.standards;
using Game.Backend.DataModels;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeadingUI : MonoBehaviour
{
    /// <summary>
    /// When this inspector callback is set and valid, Back runs it instead of loading the main
    /// screen.
    /// </summary>
    [SerializeField] EventDelegate btnBackCallback = null;
    [SerializeField] private UIButton btnBack;
    [SerializeField] private UIButton btnStore;
    [SerializeField] private UIButton btnVideo;
    [SerializeField] private GameObject alertIcon;
    [SerializeField] private GameObject alertVideo;
    [SerializeField] private UILabel gold;
    [SerializeField] private UILabel diamond;
    [SerializeField] private UILabel levelLabel;
    [SerializeField] private UISprite levelBarSprite;

    /// <summary>
    /// Gold amount computed when the video button is clicked and kept until GiveReward credits it.
    /// A second click before the ad finishes replaces the value.
    /// </summary>
    private int _videoReward;


    public GameObject AlertIcon {
        get { return alertIcon; }
    }

    private void OnEnable ()
    {
        LocalGameData.CurrencyData.OnChangeMoney += RefreshMoneyDisplay;

        RefreshMoneyDisplay (
            LocalGameData.CurrencyData.Gold,
            LocalGameData.CurrencyData.Diamond,
            LocalGameData.CurrencyData.HeroExp,
            LocalGameData.CurrencyData.PlayerLevel,
            LocalGameData.CurrencyData.PlayerExp
        );

        // In first play the zeroed display overwrites the real values shown just above. The
        // subscription stays in place, so a later OnChangeMoney call refreshes the labels again.
        if (LocalGameData.GeneralData.FirstPlay) {
            UIUtils.SetButtonChildrenStates (btnVideo, false);
            ActivateButtons(false);
            RefreshMoneyDisplay (0, 0, 0, 0, 0);
        }
    }

    void OnDisable ()
    {
        LocalGameData.CurrencyData.OnChangeMoney -= RefreshMoneyDisplay;
    }

    void Start()
    {
        EventDelegate.Set(btnBack.onClick, () => OnClickedBack());
        EventDelegate.Set(btnStore.onClick, () => OnClickedStore());
        EventDelegate.Set(btnVideo.onClick, () => OnClickedVideo());

        CheckVideoRewardTime();

        // StorePopupGO is null until the store popup has been instantiated. ShowStorePopup(false)
        // creates it and hides it at once, without the store-open analytics, so its promo packs
        // can be updated before the player opens it.
        if (Modals.Instance.StorePopupGO == null) {
            Modals.ShowStorePopup (false);
            Modals.Instance.StorePopupGO.GetComponent<StoreModal> ().UpdatePromoPacks ();
        }
    }

    private void Update ()
    {
        // Escape acts as Back only outside first play and only while Modals reports no open popup,
        // so it never navigates away from under a modal.
        if (Input.GetKeyDown (KeyCode.Escape) &&
            !LocalGameData.GeneralData.FirstPlay && 
            !Modals.Instance.isPopupOpen)
        {
            OnClickedBack ();
        }
    }


    private void CheckVideoRewardTime()
    {
        // DateTime.MinValue means no time has been saved yet, so the first check schedules the
        // video ten minutes from now.
        if (LocalSaveData.LocalData.VideoRewardTime == DateTime.MinValue) {
            LocalSaveData.LocalData.VideoRewardTime = DateTime.UtcNow.AddMinutes (10);
        }

        if (!LocalGameData.GeneralData.FirstPlay)
        {
            // The button unlocks once the saved UTC time has been reached. In first play this
            // block is skipped, so the button keeps the disabled state set in OnEnable, which runs
            // before Start.
            if ((LocalSaveData.LocalData.VideoRewardTime - DateTime.UtcNow).TotalSeconds <= 0) {
                UIUtils.SetButtonChildrenStates (btnVideo, true);
                alertVideo.SetActive (true);
            } else {
                UIUtils.SetButtonChildrenStates (btnVideo, false);
                alertVideo.SetActive (false);
            }
        }
    }

    public void RefreshMoneyDisplay (int gold, int diamond, int heroExp = 0, int playerLevel = 0, int playerExp = 0)
    {
        this.gold.text = gold.ToString ();
        this.diamond.text = diamond.ToString ();
        levelLabel.text = playerLevel.ToString ();

        // Each level spans five experience points, so the bar shows the remainder within the
        // current level; level 3 with 12 exp gives 12 - 10 = 2, a fill of 0.4. Level 0 (first play)
        // shows an empty bar.
        int filledExperience = playerExp - 5*Mathf.Max(playerLevel-1, 0);
        levelBarSprite.fillAmount = filledExperience / 5f;
    }

    public void ActivateButtons(bool _active = true)
    {
        UIUtils.SetButtonChildrenStates(btnBack, _active);
        UIUtils.SetButtonChildrenStates(btnStore, _active);
    }

    void OnClickedBack()
    {
        if (btnBackCallback.isValid) {
            btnBackCallback.Execute ();
        } else {
            SceneLoader.Load (SceneLoader.sceneMainScreen);
        }
    }

    void OnClickedStore()
    {
        Modals.ShowStorePopup (true);
        // The promo alert is cleared only on the first store visit while the flag is still set.
        if (LocalSaveData.LocalData.CanShowPromoAlert) {
            LocalSaveData.LocalData.CanShowPromoAlert = false;
            alertIcon.SetActive (false);
        }
    }

    private void OnClickedVideo()
    {
        _videoReward = LocalGameData.CurrencyData.GetCalculatedBonus (30);
        Modals.ShowWatchVideo (ShowVideo, _videoReward);
    }

    private void ShowVideo()
    {
        // GiveReward is handed to AdsController as the first callback, so crediting gold and
        // rescheduling both run from there and not from the confirmation modal.
        AdsController.WatchRewardedVideo (GiveReward, null);
    }

    private void GiveReward()
    {
        AnalyticsController.Instance.TrackWatchVideoReward ();

        LocalGameData.CurrencyData.AddGold (_videoReward);

        // The next video unlocks five minutes after this reward. The following
        // CheckVideoRewardTime therefore disables the button and hides its alert, because that
        // time lies in the future.
        LocalSaveData.LocalData.VideoRewardTime = DateTime.UtcNow.AddMinutes (5);

        Modals.ShowWarning (null, LangKeys.VideoCongratulations, LangKeys.Ok);
        CheckVideoRewardTime ();
        RefreshMoneyDisplay (LocalGameData.CurrencyData.Gold, LocalGameData.CurrencyData.Diamond, LocalGameData.CurrencyData.HeroExp, LocalGameData.CurrencyData.PlayerLevel, LocalGameData.CurrencyData.PlayerExp);
    }

    private void ExitConfirm()
    {
        Application.Quit();
    }
}
