// Stand-in for the project's FirebaseAnalytics wrapper (over Firebase Analytics): keeps what it is given.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Analytics wrapper. Events keeps every event logged while enabled (the default, as in Firebase), in order,
/// with a copy of its parameters; UserId is kept. Cleared by EngineHost.Reset.
/// </summary>
public static class FirebaseAnalytics
{
    public static readonly List<(string name, Dictionary<string, object> parameters)> Events = new List<(string name, Dictionary<string, object> parameters)>();

    static FirebaseAnalytics()
    {
        EngineHost.Resetting += Reset;
        Reset();
    }

    public static bool Enabled { get; private set; }
    public static string UserId { get; private set; }

    public static void Init()
    {
        // Firebase needs no setup here.
    }

    public static void SetEnabled(bool enabled)
    {
        Enabled = enabled;
    }

    public static void SetMinimumSessionDuration(long milliseconds)
    {
    }

    public static void SetSessionTimeoutDuration(long milliseconds)
    {
    }

    public static void SetUserId(string id)
    {
        UserId = id;
    }

    public static void LogEvent(string name, Dictionary<string, object> parameters)
    {
        if (Enabled)
        {
            Events.Add((name, new Dictionary<string, object>(parameters ?? new Dictionary<string, object>())));
        }
    }

    private static void Reset()
    {
        Events.Clear();
        Enabled = true;
        UserId = null;
    }
}
