// Stand-in for Unity's Sprite (UnityEngine): a named region of a texture.
namespace UnityEngine;

/// <summary>A region of a texture.</summary>
public class Sprite : Object
{
    public Texture2D texture { get; private set; }
    public Rect rect { get; private set; }

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
    {
        return new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
    }
}
