// Stand-in for Unity's WaitForSeconds (UnityEngine): a coroutine resumes once scaled Time.time has advanced this much.
namespace UnityEngine;

/// <summary>Waits a number of scaled seconds.</summary>
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float m_Seconds;

    public WaitForSeconds(float seconds)
    {
        m_Seconds = seconds;
    }
}
