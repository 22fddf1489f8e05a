/*
 * Singleton that creates, reuses and hides the game's popups and tracks whether any of them is
 * open. Each static Show method turns language keys into text and forwards to an instance method.
 * That method gets the popup through GetPopup, stores its PopupModal in currentPopupModal where it
 * uses one, and configures it. GetPopup loads a prefab from Resources on first use, adds it under
 * the first UIRoot and caches it in a field and in _popupsList; later calls reactivate the cached
 * object. Closing hides a popup and recomputes isPopupOpen from the list, which OnSceneLoaded
 * prunes of destroyed popups. GameSparks achievement and mission messages open the achievements
 * popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.zaltelio.standards;
using GameSparks.Api.Messages;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Modals : Singleton<Modals>
{
    /// <summary>
    /// Holds the PopupModal of the last configured warning, payment, question, video or tutorial
    /// modal. The store, card, loading, quests, news and achievement popups leave it unchanged.
    /// </summary>
    public PopupModal currentPopupModal;
    /// <summary>
    /// Set to true by every GetPopup call and recomputed on each close. HeroDescriptionHandler also
    /// sets it directly, and the heading bar reads it to suppress Escape.
    /// </summary>
    public bool isPopupOpen = false;

    // LIST OF POPUPS
    private GameObject _warningPopup;
    private GameObject _confirmationPopup;
    private GameObject _coinVideoPopup;
    private GameObject _storePopup;
    private GameObject _questionPopup;
    private GameObject _cardDescriptionPopup;
    private GameObject _watchVideoPopup;
    private GameObject _tutorialPopup;
    private GameObject _noMoneyPopup;
    private GameObject _loadingPopup;
    private GameObject _questsPopup;
    private GameObject _newsPopup;
    private GameObject _achievementsPopup;

    /// <summary>
    /// Every popup that GetPopup instantiates is added here; the list is used only to recompute
    /// isPopupOpen.
    /// </summary>
    private List<GameObject> _popupsList = new List<GameObject>();

    void OnEnable ()
    {
        // These subscriptions are paired with the removals in OnDisable, so the handlers only run
        // while the singleton is enabled.
        SceneManager.sceneLoaded += OnSceneLoaded;
        AchievementEarnedMessage.Listener += GetAchievementEarnedMessage;
        ScriptMessage.Listener += GetScriptMessage;
    }

    void OnDisable ()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        AchievementEarnedMessage.Listener -= GetAchievementEarnedMessage;
        ScriptMessage.Listener -= GetScriptMessage;
    }

    void Start ()
    {
    }

    #region Events
    public static void ClosePopup (GameObject popup)
    {
        Instance.OnClosePopup (popup);
    }

    public static void CloseLoading ()
    {
        Instance.OnCloseLoading ();
    }
    #endregion

    public static void ShowWarning (Action confirmCallback = null, LangKeys bodyText = LangKeys.None, LangKeys posBtnText = LangKeys.Ok)
    {
        Instance.WarningPopup (confirmCallback, LocalizationManager.GetKeys (bodyText), LocalizationManager.GetKeys (posBtnText));
    }

    public static void ShowNoMoneyPopup (LangKeys bodyText = LangKeys.None, LangKeys posBtnText = LangKeys.Ok, LangKeys storeBtn = LangKeys.Shop)
    {
        Instance.NoMoneyPopup (LocalizationManager.GetKeys (bodyText), LocalizationManager.GetKeys (posBtnText), LocalizationManager.GetKeys (storeBtn));
    }

    public static void ShowPaymentConfirmation (int cost, Currency currency, Action confirmCallback, LangKeys bodyText = LangKeys.ConfirmPayment, LangKeys posBtnText = LangKeys.Yes, LangKeys negBtnText = LangKeys.No)
    {
        Instance.PaymentConfirmation (cost, currency, confirmCallback, LocalizationManager.GetKeys (bodyText), LocalizationManager.GetKeys (posBtnText), LocalizationManager.GetKeys (negBtnText));
    }

    public static void ShowCoinVideoPopup (int coinCost, Currency currency, Action videoCallback = null, Action coinCallback = null, LangKeys bodyText = LangKeys.Or)
    {
        Instance.CoinVideoPopup (coinCost, currency, videoCallback, coinCallback, LocalizationManager.GetKeys (bodyText));
    }

    public static void ShowQuestionPopup (Action positiveCallback = null, Action negativeCallback = null, LangKeys bodyText = LangKeys.None, LangKeys posBtnText = LangKeys.Yes, LangKeys negBtnText = LangKeys.No)
    {
        Instance.QuestionPopup (positiveCallback, negativeCallback, LocalizationManager.GetKeys (bodyText), LocalizationManager.GetKeys (posBtnText), LocalizationManager.GetKeys (negBtnText));
    }

    /// <summary>
    /// ShowStorePopup(false) instantiates or reactivates the store and then hides it at once. Only
    /// opening the store is reported to analytics.
    /// </summary>
    public static void ShowStorePopup (bool _active = true)
    {
        Instance.StorePopup (_active);

        if (_active) {
            AnalyticsController.Instance.TrackOpenStore ();
        }
    }

    public static void ShowCardDescription (CardModel cardModel)
    {
        Instance.CardDescription (cardModel);
    }

    public static void ShowWatchVideo (Action confirmCallback, int reward)
    {
        Instance.WatchVideo (confirmCallback, reward);
    }

    public static void ShowTutorialPopup (Action confirmCallback = null, King kingMood = King.Happy, LangKeys bodyText = LangKeys.None, LangKeys posBtnText = LangKeys.Ok)
    {
        Instance.TutorialPopup (confirmCallback, kingMood, LocalizationManager.GetKeys (bodyText), LocalizationManager.GetKeys (posBtnText));
    }

    public static void ShowLoadingPopup ()
    {
        Instance.LoadingPopup ();
    }

    public static void ShowQuestsPopup ()
    {
        Instance.QuestsPopup ();
    }

    public static void ShowNewsPopup ()
    {
        Instance.NewsPopup ();
    }

    public GameObject CardDescriptionPopup {
        get { return _cardDescriptionPopup; }
    }

    public GameObject StorePopupGO {
        get { return _storePopup; }
    }

    void OnSceneLoaded (Scene scene, LoadSceneMode mode)
    {
        // Unity's overloaded == treats destroyed objects as null, so this drops popups destroyed
        // with the previous scene. Reading activeSelf in OnClosePopup on a destroyed entry would
        // throw.
        _popupsList.RemoveAll (x => x == null);
    }

    void GetAchievementEarnedMessage (AchievementEarnedMessage msg)
    {
        // Achievements are shown with the daily-mission flag off.
        Instance.EarnedAchievement (msg.AchievementShortCode, false);
    }

    void GetScriptMessage (ScriptMessage msg)
    {
        // Only script messages with this ext code are handled. The "type" value from their data is
        // passed as the short code with the daily-mission flag on.
        if (msg.ExtCode.Equals("missionEarnedMessage"))
        {
            var message = msg.Data.BaseData["type"].ToString();
            Instance.EarnedAchievement (message, true);
        }
    }

    #region Instatiating Modal
    // WARNING MODAL -------------------------------------------
    void WarningPopup (Action confirmCallback, string bodyText, string posBtnText)
    {
        _warningPopup = GetPopup (_warningPopup, "PopupModals/ShowWarningPopup");
        currentPopupModal = _warningPopup.GetComponent<PopupModal> ();
        currentPopupModal.Warning (confirmCallback, bodyText, posBtnText);
    }

    // NO MONEY MODAL -------------------------------------------
    void NoMoneyPopup (string _bodyText, string _posBtnText, string _storeBtnText)
    {
        _noMoneyPopup = GetPopup (_noMoneyPopup, "PopupModals/ShowNoMoneyPopup");
        currentPopupModal = _noMoneyPopup.GetComponent<PopupModal> ();
        currentPopupModal.NoMoney (_bodyText, _posBtnText, _storeBtnText);
    }

    // PAYMENT MODAL -------------------------------------------
    void PaymentConfirmation(int cost, Currency currency, Action confirmCallback, string bodyText, string posBtnText, string negBtnText)
    {
        _confirmationPopup = GetPopup (_confirmationPopup, "PopupModals/ShowPaymentConfirmation");
        currentPopupModal = _confirmationPopup.GetComponent<PopupModal> ();
        currentPopupModal.Payment (cost, currency, confirmCallback, bodyText, posBtnText, negBtnText);
    }

    // PAYMENT VIDEO POPUP -------------------------------------------
    void CoinVideoPopup (int coinCost, Currency currency, Action videoCallback, Action coinCallback, string bodyText)
    {
        _coinVideoPopup = GetPopup (_coinVideoPopup, "PopupModals/ShowCoinVideoPopup");
        currentPopupModal = _coinVideoPopup.GetComponent<PopupModal> ();
        currentPopupModal.CoinVideo (coinCost, currency, videoCallback, coinCallback, bodyText);
    }

    // QUESTION MODAL -------------------------------------------
    void QuestionPopup (Action posCallback, Action negCallback, string bodyText, string posBtnText, string negBtnText)
    {
        _questionPopup = GetPopup (_questionPopup, "PopupModals/ShowQuestionPopup");
        currentPopupModal = _questionPopup.GetComponent<PopupModal> ();
        currentPopupModal.Question (posCallback, negCallback, bodyText, posBtnText, negBtnText);
    }

    // VIDEO POPUP -------------------------------------------
    void WatchVideo (Action _confirmCallback, int _reward)
    {
        _watchVideoPopup = GetPopup (_watchVideoPopup, "PopupModals/ShowWatchVideo");
        currentPopupModal = _watchVideoPopup.GetComponent<PopupModal> ();
        currentPopupModal.WatchVideo (_confirmCallback, _reward);
    }

    // TUTORIAL POPUP -------------------------------------------
    void TutorialPopup (Action confirmCallback, King kingMood, string bodyText, string posBtnText)
    {
        _tutorialPopup = GetPopup (_tutorialPopup, "PopupModals/ShowTutorialPopup");
        currentPopupModal = _tutorialPopup.GetComponent<PopupModal> ();
        currentPopupModal.Tutorial (confirmCallback, kingMood, bodyText, posBtnText);
    }

    // STORE POPUP -------------------------------------------
    void StorePopup (bool _active)
    {
        _storePopup = GetPopup (_storePopup, "PopupModals/ShowStorePopup");

        if (!_active) {
            OnClosePopup (_storePopup);
        }
    }

    // CARD DESCRIPTION POPUP-------------------------------------------
    void CardDescription (CardModel cardModel)
    {
        _cardDescriptionPopup = GetPopup (_cardDescriptionPopup, "PopupModals/ShowCardDescription");
        // This popup is configured through its ShowCardDescription component, not through
        // PopupModal, so currentPopupModal keeps its old value.
        _cardDescriptionPopup.GetComponent<ShowCardDescription> ().ShowDescription (cardModel);
    }

    // LOADING POPUP -----------------------------------------
    void LoadingPopup ()
    {
        _loadingPopup = GetPopup (_loadingPopup, "PopupModals/ShowLoadingPopup");
    }

    // QUESTS POPUP -------------------------------------------
    void QuestsPopup ()
    {
        _questsPopup = GetPopup (_questsPopup, "PopupModals/PopupQuests");
    }

    // NEWS POPUP -------------------------------------------
    void NewsPopup ()
    {
        _newsPopup = GetPopup (_newsPopup, "PopupModals/PopupNews");
    }

    // ACHIEVEMENT POPUP -------------------------------------------
    void EarnedAchievement (string shortCode, bool isDailyMission)
    {
        _achievementsPopup = GetPopup (_achievementsPopup, "PopupModals/ShowAchievementsPopup");
        _achievementsPopup.GetComponent<PopupAchievements> ().ShowPopup (shortCode, isDailyMission);
        // Currency data is refreshed each time an achievement or mission popup is shown.
        LocalGameData.CurrencyData.Refresh ();
        Debug.Log ("<color=green>[EarnedAchievement] </color>" + shortCode);
    }
    #endregion

    #region ClosePopup & Instantiate
    void OnCloseLoading ()
    {
        // Closing the loading popup before it was ever created does nothing.
        if (_loadingPopup != null) {
            OnClosePopup (_loadingPopup);
        }
    }

    void OnClosePopup (GameObject popup)
    {
        // After this popup is hidden, isPopupOpen stays true only if some other listed popup is
        // still active.
        NGUITools.SetActive (popup, false);  
        isPopupOpen = _popupsList.Any (x => x.activeSelf);
    }

    GameObject GetPopup (GameObject popup, string resourcesPath)
    {
        // The flag is set before reuse or creation, so it turns true even when the popup already
        // existed.
        isPopupOpen = true;

        // Unity's null check also treats a popup destroyed on scene change as missing, so such a
        // popup is instantiated again instead of reactivated.
        if (popup != null) {
            popup.SetActive (true);
        } else {
            var prefab = Resources.Load (resourcesPath) as GameObject;
            // The popup is attached under the first registered UIRoot, so one must exist in the
            // loaded scene.
            popup = NGUITools.AddChild (UIRoot.list [0].gameObject, prefab);
            _popupsList.Add (popup);
        }

        return popup;
    }
    #endregion
}
