/*
 * Fills a display item with a name, level, sprite and power. Each Init overload first hides every
 * optional child through Init(bool). It then shows only the children whose reference is set and
 * whose value is meaningful, so an empty name or sprite name and a level or power of zero or less
 * stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunShowItemTools : MonoBehaviour
{
    const string m_stringLevelAppend = "Lv.";

    public GameObject m_infoPanel;

    public Text m_nameText;
    public Text m_LevelText;
    public Image m_image;
    public Text m_powerText;


    public void Init(string name, int level, string spriteName, int power = 0)
    {
        Init(false);
        if (m_infoPanel != null)
            m_infoPanel.SetActive(true);
        if (m_nameText != null && name != "")
        {
            m_nameText.gameObject.SetActive(true);
            m_nameText.text = name;
        }
        if (m_LevelText != null && level > 0)
        {
            m_LevelText.gameObject.SetActive(true);
            // The level gets the prefix, so level 3 shows as "Lv.3".
            m_LevelText.text = m_stringLevelAppend + level;
        }
        if (m_image != null && spriteName != "")
        {
            m_image.gameObject.SetActive(true);
            ImageUtil.SetSprite(m_image, spriteName);
        }
        if (m_powerText != null && power > 0)
        {
            m_powerText.gameObject.SetActive(true);
            m_powerText.text = power.ToString();
        }
    }

    /// <summary>
    /// Hides the image, level, name and power children. The bool argument is not read, so
    /// Init(true) acts the same.
    /// </summary>
    public void Init(bool state)
    {
        if (m_image != null)
            m_image.gameObject.SetActive(false);
        if (m_LevelText != null)
            m_LevelText.gameObject.SetActive(false);
        if (m_nameText != null)
            m_nameText.gameObject.SetActive(false);
        if (m_powerText != null)
            m_powerText.gameObject.SetActive(false);
    }

    public void Hide()
    {
        m_infoPanel.SetActive(false);
    }

    /// <summary>
    /// Unlike the longer overload, this one leaves m_infoPanel as it was and shows only the name
    /// and level. The image and power stay hidden after Init(false).
    /// </summary>
    public void Init(string name, int level)
    {
        Init(false);
        if (m_nameText != null && name != "")
        {
            m_nameText.gameObject.SetActive(true);
            m_nameText.text = name;
        }
        if (m_LevelText != null && level > 0)
        {
            m_LevelText.gameObject.SetActive(true);
            m_LevelText.text = m_stringLevelAppend + level;
        }
    }

}
