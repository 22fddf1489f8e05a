// Stand-in for Unity's Random (UnityEngine): seedable pseudo-random numbers (seed 0 again after EngineHost.Reset).
namespace UnityEngine;

/// <summary>Pseudo-random numbers: float ranges are inclusive, int ranges exclude the maximum.</summary>
public static class Random
{
    static System.Random sRandom = new System.Random(0);

    public static void InitState(int seed) => sRandom = new System.Random(seed);

    public static float value => (float)sRandom.NextDouble();

    public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);

    public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : sRandom.Next(minInclusive, maxExclusive);
}
