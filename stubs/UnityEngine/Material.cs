// Stand-in for Unity's Material (UnityEngine): a shader and a colour.
namespace UnityEngine;

/// <summary>A material: shader and colour.</summary>
public class Material : Object
{
    public Material(Shader shader) => this.shader = shader;

    public Shader shader { get; set; }
    public Color color { get; set; } = Color.white;
}
