// Stand-in for Unity's Texture2D (UnityEngine): a 2-D image asset.
namespace UnityEngine;

/// <summary>A 2-D image asset of a given size.</summary>
public class Texture2D : Texture
{
    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
