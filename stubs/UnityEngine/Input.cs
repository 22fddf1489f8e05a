// Stand-in for Unity's Input (UnityEngine): keys pressed through EngineHost.PressKey are down for one frame.
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Keyboard state driven by EngineHost.PressKey; no mouse or touch.</summary>
public static class Input
{
    static readonly HashSet<KeyCode> sPressed = new HashSet<KeyCode>();
    static readonly HashSet<KeyCode> sDown = new HashSet<KeyCode>();

    internal static void Press(KeyCode key) => sPressed.Add(key);

    internal static void NextFrame()
    {
        sDown.Clear();
        sDown.UnionWith(sPressed);
        sPressed.Clear();
    }

    internal static void Clear()
    {
        sPressed.Clear();
        sDown.Clear();
    }

    public static bool GetKey(KeyCode key) => sDown.Contains(key);
    public static bool GetKeyDown(KeyCode key) => sDown.Contains(key);
}
