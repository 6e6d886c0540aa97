using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets sprites by name, loading each sprite once and keeping it in a cache.
/// </summary>
public static class ImageUtil
{
    private const string SPRITE_PATH = "Sprite/";

    private static Dictionary<string, Sprite> s_sprites = new Dictionary<string, Sprite>();

    public static void SetSprite(this Image image, string spriteName)
    {
        Sprite sprite;
        if (!s_sprites.TryGetValue(spriteName, out sprite) || sprite == null)
        {
            sprite = Resources.Load<Sprite>(SPRITE_PATH + spriteName);
            s_sprites[spriteName] = sprite;
        }
        image.sprite = sprite;
    }
}
