// Stand-in for the Heyzap SDK's HZIncentivizedAd: the rewarded video.
using UnityEngine;

namespace Heyzap
{
    /// <summary>
    /// A rewarded video. Fetch (once started) makes one available next frame; Show uses it up and next frame
    /// reports "show", NextResult, "hide" (or "failed"), then fetches the next one.
    /// Test controls: NextResult, NoFill (no ad available).
    /// </summary>
    public class HZIncentivizedAd
    {
        /// <summary>Receives each state of the ad and its tag.</summary>
        public delegate void AdDisplayListener(string state, string tag);

        public const string DEFAULT_TAG = "default";

        public static string NextResult;
        public static bool NoFill;

        private static bool fetched;
        private static AdDisplayListener listener;

        static HZIncentivizedAd()
        {
            EngineHost.Resetting += Reset;
            Reset();
        }

        public static void Fetch()
        {
            EngineHost.Post(() =>
            {
                bool fill = HeyzapAds.IsStarted && !NoFill;
                fetched |= fill;
                Report(fill ? "available" : "fetch_failed");
            });
        }

        public static bool IsAvailable() => fetched && !NoFill;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            bool shown = IsAvailable() && NextResult != "failed";
            string result = NextResult;
            fetched = false;
            EngineHost.Post(() =>
            {
                if (!shown)
                {
                    Report("failed");
                    return;
                }
                Report("show");
                Report(result);
                Report("hide");
                Fetch();
            });
        }

        private static void Report(string state) => listener?.Invoke(state, DEFAULT_TAG);

        private static void Reset()
        {
            NextResult = "incentivized_result_complete";
            NoFill = false;
            fetched = false;
            listener = null;
        }
    }
}
