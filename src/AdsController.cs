/*
 * Shows rewarded videos through the Heyzap SDK behind static entry points that forward to the
 * shared instance. The SDK start and the ad fetch run at most once, on Init or lazily on the first
 * watch. A watch registers a listener that turns the reported ad state into the caller's callback
 * or a warning, then shows the ad.
 */
using System;
using com.zaltelio.standards;
using Heyzap;

public class AdsController : Singleton<AdsController>
{
    #region Fields

    /// <summary>
    /// Set before the SDK calls, so a second Init or watch returns early instead of starting and
    /// fetching again.
    /// </summary>
    private bool hasInitialized;

    #endregion

    #region Public Methods

    public static void Init()
    {
        Instance.InitAds();
    }

    public static void WatchRewardedVideo(Action _rewardCallback, Action _interruptedCallback = null)
    {
        UnityEngine.Debug.Log("WatchRewardedVideo");
        Instance.OnWatchRewardedVideo(_rewardCallback, _interruptedCallback);
    }

    #endregion

    #region Core Methods

    private void InitAds()
    {
        if (hasInitialized)
        {
            return;
        }

        hasInitialized = true;

        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
        HZIncentivizedAd.Fetch();
    }

    private void OnWatchRewardedVideo(Action _rewardCallback, Action _interruptedCallback)
    {
        // Lets a watch request proceed even when Init was never called.
        if (!hasInitialized)
        {
            InitAds();
        }

        if (HZIncentivizedAd.IsAvailable())
        {
            Modals.ShowLoadingPopup();

            // Only the three state strings below are acted on; any other state does nothing here.
            var listener = new HZIncentivizedAd.AdDisplayListener((adState, adTag) => {
                if (adState.Equals("incentivized_result_complete"))
                {
                    _rewardCallback();
                    Modals.CloseLoading();
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    // Without an interruption callback the player gets the generic interrupted
                    // warning instead.
                    if (_interruptedCallback != null)
                    {
                        _interruptedCallback();
                    }
                    else
                    {
                        Modals.ShowWarning(null, LangKeys.VideoInterrupted, LangKeys.Ok);
                    }
                    Modals.CloseLoading();
                }
                if (adState.Equals("failed"))
                {
                    Modals.ShowWarning(null, LangKeys.VideoNotReady, LangKeys.Ok);
                    Modals.CloseLoading();
                }
            });
            // Each call replaces the listener, so the states from this show reach this request's
            // callbacks.
            HZIncentivizedAd.SetDisplayListener(listener);
            HZIncentivizedAd.Show();
        }
        else
        {
            Modals.ShowWarning(null, LangKeys.VideoNotReady, LangKeys.Ok);
        }
    }

    #endregion
}
