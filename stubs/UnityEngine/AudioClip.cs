// Stand-in for Unity's AudioClip (UnityEngine): a named sound asset (no samples).
namespace UnityEngine;

/// <summary>A sound asset, known by name.</summary>
public class AudioClip : Object
{
    public static AudioClip Create(string name) => new AudioClip { name = name };
}
