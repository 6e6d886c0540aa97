/*
 * Displays a role picture and caption: Init loads the named sprite into the image and sets the
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleImageAndTextConfig : MonoBehaviour
{

    public Image m_roleImage;

    public Text m_roleText;

    void Start()
    {

    }

    void Update()
    {

    }

    public void Init(string text,string spriteName)
    {
        ImageUtil.SetSprite(m_roleImage, spriteName);
        m_roleText.text = text;
    }

}
