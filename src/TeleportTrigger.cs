/*
 * When a collider tagged Player enters, its PlayerTeleport receives the direction index, from Up
 * as 0 through Left as 3, and this trigger's parent.
 */
using UnityEngine;

public class TeleportTrigger : MonoBehaviour
{
    private enum Direction
    {
        Up,
        Right,
        Down,
        Left
    }

    [SerializeField]
    private Direction dir;

    private void OnTriggerEnter(Collider hit)
    {
        if (hit.tag.Equals("Player"))
        {
            hit.GetComponent<PlayerTeleport>().Teleport((int)dir, transform.parent.gameObject);
        }
    }
}
