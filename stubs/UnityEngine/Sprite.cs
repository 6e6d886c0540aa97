// Engine stand-in: Sprite, a blank placeholder that keeps its name.
namespace UnityEngine
{
    public class Sprite : Asset
    {
        /// <summary>The blank sprite takes the texture's name.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }
}
