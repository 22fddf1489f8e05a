// Stand-in for Unity's Screen (UnityEngine): a fixed screen size a test may change.
namespace UnityEngine;

/// <summary>Screen size in pixels (1280 x 720 unless set).</summary>
public static class Screen
{
    public static int width { get; set; } = 1280;
    public static int height { get; set; } = 720;
}
