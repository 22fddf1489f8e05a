// Stand-in for Unity's Shader (UnityEngine): a shader known by name.
namespace UnityEngine;

/// <summary>A shader asset; Find makes one of that name.</summary>
public class Shader : Object
{
    public static Shader Find(string name) => new Shader { name = name };
}
