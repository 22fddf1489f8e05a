// Stand-in for Stan's Assets Android Native's LocalNotificationTemplate: a scheduled notification.
using System;

/// <summary>A scheduled notification: id, title, message and fire date.</summary>
public class LocalNotificationTemplate
{
    public LocalNotificationTemplate(int id, string title, string message, DateTime fireDate)
    {
        this.id = id;
        this.title = title;
        this.message = message;
        this.fireDate = fireDate;
    }

    public int id { get; }
    public string title { get; }
    public string message { get; }
    public DateTime fireDate { get; }
    public bool IsFired => DateTime.Now >= fireDate;
}
