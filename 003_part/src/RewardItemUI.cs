/*
 * Fills one reward slot from an item: the icon sprite, a formatted count label, whether an extra
 * object is shown, and an optional second image. Each widget is null-checked, so a prefab may
 * leave any of them unassigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardItemUI : MonoBehaviour
{
    public Text m_labNum;
    public Image m_icon;
    public GameObject m_other;
    public Image m_image;

    public bool m_isShowNogLoginSprite;
    
	public void init(Item item ,string stf,bool isShowOther = false,Sprite sprite = null)
    {
        if (m_icon != null)
            m_icon.SetSpriteCustom(item.spriteName);
        if (m_labNum != null)
            m_labNum.text = string.Format(stf, item.Count);
        if (m_other != null)
        {
            m_other.SetActive(isShowOther);
        }
        if(m_image != null)
        {
            m_image.SetSpriteCustom(sprite);
        }
    }

    public void init(int itemID, int count, string stf, bool isShowOther = false)
    {
        // This overload passes no sprite, so m_image receives the default null.
        init(ItemManager.instance.CloneItem(itemID, count), stf,isShowOther);
    }
}
