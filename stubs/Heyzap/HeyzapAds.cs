// Stand-in for the Heyzap SDK's HeyzapAds: starts the ad SDK.
using UnityEngine;

namespace Heyzap
{
    /// <summary>Starts the SDK; ads are fetched only once it is started.</summary>
    public class HeyzapAds
    {
        static HeyzapAds()
        {
            EngineHost.Resetting += () => IsStarted = false;
        }

        public static bool IsStarted { get; private set; }

        public static void Start(string publisher_id, int options)
        {
            IsStarted = true;
        }
    }
}
