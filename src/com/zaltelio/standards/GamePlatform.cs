using System;
using UnityEngine;

namespace com.zaltelio.standards
{
    /// <summary>
    /// Game services wrapper over UnityEngine.Social: sign-in, achievements, leaderboards and their screens.
    /// </summary>
    public class GamePlatform : Singleton<GamePlatform>
    {
        /// <summary>
        /// Raised with the sign-in result after each Init.
        /// </summary>
        public event Action<bool> GamePlatformInitialized;

        #region Public Methods

        /// <summary>
        /// Signs the local user in; the project number belongs to the services configuration.
        /// </summary>
        public static void Init(string projectNumber)
        {
            GamePlatform platform = Instance;
            Social.localUser.Authenticate(success => platform.OnAuthenticated(success));
        }

        public static bool isSignedIn()
        {
            return Social.localUser.authenticated;
        }

        public static void UnlockAchievement(string achievementId)
        {
            if (isSignedIn())
            {
                Social.ReportProgress(achievementId, 100.0, success => { });
            }
        }

        public static void SubmitScore(string leaderboardId, long score)
        {
            if (isSignedIn())
            {
                Social.ReportScore(score, leaderboardId, success => { });
            }
        }

        public static void ShowAchievements()
        {
            if (isSignedIn())
            {
                Social.ShowAchievementsUI();
            }
        }

        public static void ShowLeaderboards()
        {
            if (isSignedIn())
            {
                Social.ShowLeaderboardUI();
            }
        }

        #endregion

        private void OnAuthenticated(bool success)
        {
            if (GamePlatformInitialized != null)
            {
                GamePlatformInitialized(success);
            }
        }
    }
}
