// Stand-in for Unity's AsyncOperation (UnityEngine): an operation that is already done.
namespace UnityEngine;

/// <summary>An asynchronous operation, done at once; yielding it waits a frame.</summary>
public class AsyncOperation : YieldInstruction
{
}
