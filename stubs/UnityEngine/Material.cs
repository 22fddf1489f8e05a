// Stand-in for Unity's Material (UnityEngine): a shader with a main texture and colour.
namespace UnityEngine;

/// <summary>A material: shader, main texture and colour.</summary>
public class Material : Object
{
    public Material(Shader shader) => this.shader = shader;

    public Shader shader { get; set; }
    public Texture mainTexture { get; set; }
    public Color color { get; set; } = Color.white;
}
