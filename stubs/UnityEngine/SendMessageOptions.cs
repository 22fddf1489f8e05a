// Stand-in for Unity's SendMessageOptions (UnityEngine): whether a SendMessage without a receiver logs an error.
namespace UnityEngine;

/// <summary>Whether SendMessage needs a receiver.</summary>
public enum SendMessageOptions
{
    RequireReceiver = 0,
    DontRequireReceiver = 1
}
