// Stand-in for Unity's ParticleSystem (UnityEngine): an effect that is playing or not; emits nothing.
namespace UnityEngine;

/// <summary>A particle effect with a play state only.</summary>
public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Stop() => isPlaying = false;
}
