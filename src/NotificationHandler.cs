/*
 * Schedules one Android local notification for a forge and records its ID for that forge in the
 * save data.
 */
using SA.Common.Util;
using com.zaltelio.standards;

public class NotificationHandler : Singleton<NotificationHandler>
{
    /// <summary>
    /// Allows one schedule per second; calls made within that second are dropped, not delayed.
    /// </summary>
    private bool canNotificate = true;

    public void ScheduleForgeNotification(int _curForge)
    {
        if (canNotificate)
        {
            canNotificate = false;
            Invoke("DelayNotification", 1f);

            var manager = SA.Common.Pattern.Singleton<AndroidNotificationManager>.Instance;
            // All pending local notifications are cancelled, so only the newest one stays
            // scheduled.
            manager.CancelAllLocalNotifications();

            const string title = "BATL";
            // The delay is the interval of the booster in that forge, in whole seconds; fractions are
            // truncated.
            int interval = (int) LocalGameData.BlacksmithData.ForgeList[_curForge].BoosterDuration.TotalSeconds;
            int id = IdFactory.NextId;

            AndroidNotificationBuilder builder = new AndroidNotificationBuilder(id,
                title,
                LocalizationManager.GetKeys(LangKeys.NotificationMsg),
                interval);
            manager.ScheduleLocalNotification(builder);

            var forgeNotificationIDs = LocalSaveData.LocalData.ForgeNotificationIDs;
            // _curForge must be a valid index both here and in ForgeList.
            forgeNotificationIDs[_curForge] = id;
            
            LocalSaveData.LocalData.ForgeNotificationIDs = forgeNotificationIDs;
        }
    }

    private void DelayNotification()
    {
        canNotificate = true;
    }
}
