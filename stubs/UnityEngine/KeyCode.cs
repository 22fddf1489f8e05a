// Stand-in for Unity's KeyCode (UnityEngine): keyboard keys (values as in Unity).
namespace UnityEngine;

/// <summary>Keyboard keys the scripts and tests name.</summary>
public enum KeyCode
{
    Backspace = 8,
    Escape = 27,
    LeftShift = 304,
    LeftControl = 306
}
