/*
 * Exposes showing and hiding of its own GameObject as methods for UI events to call.
 */
using UnityEngine;
using UnityEngine.Events;

public class SetActiveRoot : MonoBehaviour
{

    public void EnableRoot()
    {

        gameObject.SetActive(true);
    }

    public void DisableRoot()
    {

        gameObject.SetActive(false);
    }
}
