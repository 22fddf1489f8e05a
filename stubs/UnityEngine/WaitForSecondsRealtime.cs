// Stand-in for Unity's WaitForSecondsRealtime (UnityEngine): a coroutine resumes once unscaled time has advanced this much.
namespace UnityEngine;

/// <summary>Waits a number of unscaled seconds (not affected by Time.timeScale).</summary>
public sealed class WaitForSecondsRealtime : YieldInstruction
{
    public WaitForSecondsRealtime(float time)
    {
        waitTime = time;
    }

    public float waitTime { get; set; }
}
