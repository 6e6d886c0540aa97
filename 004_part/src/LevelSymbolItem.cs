/*
 * Draws one level marker on the map from a ModelLevelSimpleMessage. bindMessage stores the message
 * and calls Flush. Flush redraws the level number, the lit or dark body materials, the stars and
 * the guide particle. Flush can be called again later to redraw from the stored message.
 */
using UnityEngine;

internal class LevelSymbolItem: MonoBehaviour {

    private ModelLevelSimpleMessage message;
    public SpriteRenderer[] stars;
    public TextMesh num;
    public SkinnedMeshRenderer body;
    public Sprite lightSprite;
    public Sprite darkSprite;
    public Material lightBody;
    public Material darkBody;
    public GameObject guidParticle;
    public void bindMessage(ModelLevelSimpleMessage msg)
    {
        message = msg;
        Flush();
    }

    public void Flush()
    {
        num.text = ""+message.id;
        // Renderer.materials returns a copy, so the edited array must be assigned back before the
        // change shows.
        Material[] materials = body.materials;
        for (int i = 0; i < materials.Length;i++ )
        {
            if (message.isOpen)
            {
                materials[i] = lightBody;
            }
            else
            {
                materials[i] = darkBody;
            }
        }
        body.materials = materials;
        // When stars have been earned, every star is shown and the first starNumber of them get
        // lightSprite, so 2 stars out of 3 lights two. With no stars, all of them are hidden.
        if (message.starNumber > 0)
        {
            for(int i =0;i<stars.Length;i++)
            {
                stars[i].gameObject.SetActive(true);
                if (i < message.starNumber)
                {
                    stars[i].sprite = lightSprite;
                }
                else
                {
                    stars[i].sprite = darkSprite;
                }
            }
        }
        else
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);
            }
        }

        if (message.id == ModelLevelCompleteManager.instance.NextChallengeLevel())
        {
            guidParticle.SetActive(true);
        }
        else
        {
            guidParticle.SetActive(false);
        }
    }


}
