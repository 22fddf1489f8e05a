// Stand-in for Unity's ParticleSystemRenderer (UnityEngine): the renderer of a particle effect.
namespace UnityEngine;

/// <summary>The renderer of a particle effect.</summary>
public class ParticleSystemRenderer : Renderer
{
}
