// Stand-in for Unity's RuntimePlatform (UnityEngine): the platforms Application.platform can name.
namespace UnityEngine;

/// <summary>Platform the game runs on.</summary>
public enum RuntimePlatform
{
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13
}
