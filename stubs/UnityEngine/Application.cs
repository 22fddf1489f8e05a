// Stand-in for Unity's Application (UnityEngine): player facts; Quit and OpenURL are recorded in EngineHost.
using System.IO;

namespace UnityEngine;

/// <summary>Facts about the running player; Quit and OpenURL are recorded, not acted on.</summary>
public static class Application
{
    public static bool isPlaying => true;
    public static bool isEditor => false;
    public static bool isMobilePlatform => false;
    public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    public static string version => "1.0";
    public static int targetFrameRate { get; set; } = -1;
    public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-data")).FullName;

    public static void Quit() => EngineHost.QuitRequested = true;

    public static void OpenURL(string url) => EngineHost.OpenedURLs.Add(url);
}
