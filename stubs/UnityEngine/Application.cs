// Stand-in for Unity's Application (UnityEngine): player facts; Quit is recorded in EngineHost.
namespace UnityEngine;

/// <summary>Facts about the running player; Quit is recorded, not acted on.</summary>
public static class Application
{
    public static string version => "1.0";

    public static void Quit() => EngineHost.QuitRequested = true;
}
