// Stand-in for NGUI's UIRoot: the top object of a UI hierarchy; enabled roots are listed in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The root of a UI; <see cref="list"/> holds every enabled root in the order they were enabled.</summary>
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();

    static UIRoot()
    {
        EngineHost.Resetting += () => list.Clear();
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
