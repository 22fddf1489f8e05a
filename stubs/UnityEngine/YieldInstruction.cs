// Stand-in for Unity's YieldInstruction (UnityEngine): base of the objects a coroutine yields to wait.
namespace UnityEngine;

/// <summary>Base of the wait objects a coroutine yields.</summary>
public class YieldInstruction
{
}
