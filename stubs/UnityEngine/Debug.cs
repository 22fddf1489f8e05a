// Stand-in for Unity's Debug (UnityEngine): log messages go to the console and to EngineHost.Logs.
namespace UnityEngine;

/// <summary>Logging: every message is kept in EngineHost.Logs and printed unless EngineHost.LogToConsole is off.</summary>
public static class Debug
{
    public static void Log(object message) => EngineHost.AddLog("", message);
    public static void LogWarning(object message) => EngineHost.AddLog("Warning: ", message);
    public static void LogError(object message) => EngineHost.AddLog("Error: ", message);
}
