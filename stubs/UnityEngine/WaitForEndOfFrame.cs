// Stand-in for Unity's WaitForEndOfFrame (UnityEngine): a coroutine resumes at the end of the current frame.
namespace UnityEngine;

/// <summary>Waits for the end of the frame.</summary>
public sealed class WaitForEndOfFrame : YieldInstruction
{
}
