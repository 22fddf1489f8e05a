// Stand-in for Unity's Time (UnityEngine): the simulated clock that EngineHost advances by DeltaTime each frame.
namespace UnityEngine;

/// <summary>Simulated time: each frame adds EngineHost.DeltaTime (scaled by timeScale for the scaled values).</summary>
public static class Time
{
    internal static double sTime;
    internal static double sUnscaledTime;
    internal static int sFrame;
    static float sDeltaTime;
    static float sUnscaledDeltaTime;

    public static float deltaTime => sDeltaTime;
    public static float unscaledDeltaTime => sUnscaledDeltaTime;
    public static float timeScale { get; set; } = 1f;

    internal static void Advance(float delta)
    {
        sFrame++;
        sUnscaledDeltaTime = delta;
        sDeltaTime = delta * timeScale;
        sUnscaledTime += delta;
        sTime += (double)delta * timeScale;
    }

    internal static void Clear()
    {
        sTime = sUnscaledTime = 0.0;
        sFrame = 0;
        sDeltaTime = sUnscaledDeltaTime = 0f;
        timeScale = 1f;
    }
}
