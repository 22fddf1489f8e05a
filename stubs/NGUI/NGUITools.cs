// Stand-in for NGUI's NGUITools: helpers to add children and switch objects on and off.
using UnityEngine;

/// <summary>
/// Static helpers of NGUI that the game calls. AddChild instantiates the prefab under the parent, keeping the
/// prefab's local position, rotation and scale (the copy has Unity's "(Clone)" name); SetActive is GameObject.SetActive.
/// </summary>
public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return parent != null ? Object.Instantiate(prefab, parent.transform, false) : Object.Instantiate(prefab);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null)
        {
            go.SetActive(state);
        }
    }
}
