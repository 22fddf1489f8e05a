// Stand-in for the GameSparks SDK's AchievementEarnedMessage: the server's notice of an earned achievement.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// Pushed by the server (GameSparksServer.PushAchievementEarned) to the static Listener.
    /// </summary>
    public class AchievementEarnedMessage
    {
        public static Action<AchievementEarnedMessage> Listener;

        public AchievementEarnedMessage(GSData data)
        {
            BaseData = data ?? new GSData();
        }

        public GSData BaseData { get; private set; }

        public string AchievementShortCode
        {
            get { return BaseData.GetString("achievementShortCode"); }
        }
    }
}
