/*
 * Loads a texture from Resources under petegg and sets it, whole and centered, as the logo sprite.
 */
using UnityEngine;

public class GiftController : MonoBehaviour {

    public SpriteRenderer spLogo;

    public void SetSprite(string name) {
        Texture2D tex = Resources.Load("petegg/" + name) as Texture2D;
        Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f));
        spLogo.sprite = s;
    }
}
