using UnityEngine;

/// <summary>
/// Moves the player between hub areas.
/// </summary>
public class PlayerTeleport : MonoBehaviour
{
    /// <summary>
    /// direction: 0 Up, 1 Right, 2 Down, 3 Left; area is the area holding the trigger.
    /// </summary>
    public void Teleport(int direction, GameObject area)
    {
    }
}
