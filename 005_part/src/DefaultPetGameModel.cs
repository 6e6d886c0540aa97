/*
 * Shows a pet's logo sprite: BindPet stores the id through the base class, then picks a texture
 * from Resources and assigns it to spLogo.
 */
using UnityEngine;

public class DefaultPetGameModel : BasicDefaultPetModel
{
    public SpriteRenderer spLogo;

    void Awake()
    {
        // Exposes the sprite's object as the base-class logo, so spLogo must be assigned before
        // Awake runs.
        rlLogo = spLogo.gameObject;
    }
    public override void BindPet(int petId)
    {
        base.BindPet(petId);

        Sprite lastSp = null;

        if (petId >= 31)
        {
            Item it = ItemManager.instance.GetItem(petId);
            // The id is offset by 30 to build the path, so id 31 loads "petegg/pet_1" and id 35
            // loads "petegg/pet_5".
            Texture2D text = (Texture2D)Resources.Load("petegg/pet_" + (petId + 1 - 31));  
       

            // The sprite covers the whole texture with a centred pivot.
            lastSp= Sprite.Create(text, new Rect(0, 0, text.width, text.height), new Vector2(0.5f, 0.5f));

        }
        else
        {
            Texture2D text = (Texture2D)Resources.Load("petegg/petGift");
            lastSp = Sprite.Create(text, new Rect(0, 0, text.width, text.height), new Vector2(0.5f, 0.5f));
        }
        spLogo.sprite = lastSp;
    }
}
