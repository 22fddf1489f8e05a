// Stand-in for the GameSparks SDK's GameSparksSettings: the API key and build flag of the game.
using UnityEngine;

/// <summary>
/// The settings asset's values, set by whoever plays the editor's part; EngineHost.Reset restores the
/// defaults (no key, not a preview build).
/// </summary>
public static class GameSparksSettings
{
    static GameSparksSettings()
    {
        EngineHost.Resetting += () =>
        {
            ApiKey = string.Empty;
            PreviewBuild = false;
        };
    }

    public static string ApiKey { get; set; } = string.Empty;

    public static bool PreviewBuild { get; set; }
}
