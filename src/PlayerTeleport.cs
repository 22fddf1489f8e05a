using UnityEngine;

/// <summary>
/// Moves the player between hub areas.
/// </summary>
public class PlayerTeleport : MonoBehaviour
{
    #region Main Fields

    // Up, Right, Down, Left on the hub's plane, in the order of the direction numbers.
    private static readonly Vector3[] directions = { Vector3.up, Vector3.right, Vector3.down, Vector3.left };

    #endregion

    #region Public Methods

    /// <summary>
    /// direction: 0 Up, 1 Right, 2 Down, 3 Left; area is the area holding the trigger.
    /// The player goes to the nearest sibling area lying that way, and stays when there is none.
    /// </summary>
    public void Teleport(int direction, GameObject area)
    {
        Transform from = area.transform;
        Transform next = null;
        float nearest = float.MaxValue;

        foreach (Transform sibling in from.parent)
        {
            Vector3 offset = sibling.position - from.position;
            Vector3 way = directions[direction];
            float along = offset.x * way.x + offset.y * way.y;
            float across = Mathf.Abs(offset.x * way.y - offset.y * way.x);

            // A sibling lies that way when it is more along the direction than across it.
            if (sibling != from && along > across && offset.magnitude < nearest)
            {
                next = sibling;
                nearest = offset.magnitude;
            }
        }

        if (next != null)
        {
            transform.position = new Vector3(next.position.x, next.position.y, transform.position.z);
        }
    }

    #endregion
}
