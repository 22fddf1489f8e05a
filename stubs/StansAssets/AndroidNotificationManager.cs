// Stand-in for Stan's Assets Android Native's AndroidNotificationManager: local notifications.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Schedules local notifications into a pending list (static, cleared by EngineHost.Reset).</summary>
public class AndroidNotificationManager : SA.Common.Pattern.Singleton<AndroidNotificationManager>
{
    private static readonly List<LocalNotificationTemplate> pending = new List<LocalNotificationTemplate>();

    static AndroidNotificationManager()
    {
        EngineHost.Resetting += pending.Clear;
    }

    /// <summary>Keeps the notification pending, to fire the builder's Time seconds from now; returns its id.</summary>
    public int ScheduleLocalNotification(AndroidNotificationBuilder builder)
    {
        pending.RemoveAll(n => n.id == builder.Id);
        pending.Add(new LocalNotificationTemplate(builder.Id, builder.Title, builder.Message, DateTime.Now.AddSeconds(builder.Time)));
        return builder.Id;
    }

    /// <summary>Cancels the notification; it leaves the saved list only with clearFromPrefs.</summary>
    public void CancelLocalNotification(int id, bool clearFromPrefs = true)
    {
        if (clearFromPrefs)
        {
            pending.RemoveAll(n => n.id == id);
        }
    }

    public void CancelAllLocalNotifications() => pending.Clear();

    /// <summary>The saved notifications not yet fired, or all of them with includeAll.</summary>
    public List<LocalNotificationTemplate> LoadPendingNotifications(bool includeAll = false) => pending.FindAll(n => includeAll || !n.IsFired);
}
