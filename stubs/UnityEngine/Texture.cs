// Stand-in for Unity's Texture (UnityEngine): an image asset known by name and size.
namespace UnityEngine;

/// <summary>An image asset: size only.</summary>
public class Texture : Object
{
    public virtual int width { get; set; } = 1;
    public virtual int height { get; set; } = 1;
}
