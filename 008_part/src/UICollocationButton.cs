/*
 * Shows an outfit set bought through one item id: the icons of its three part items, a not-owned
 * marker on each part the player lacks, and the set name. The button hides itself when no set
 * matches the id or the set is already obtained. Each unlock handler passes its own pay position
 * to the shared payment call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Data;


public class UICollocationButton : MonoBehaviour
{
    public List<Image> m_spriteListItemSpriteName;
    public List<GameObject> m_objectNotBuy;
    public Text m_labelName;
    private int m_itemID;
    private CollocationConfig m_collocationConfig;
    public void init(int id)
    {
        m_itemID = id;
        m_collocationConfig = CollocationManager.instance.getCollocationByBuyItemID(m_itemID);
        Refresh();
    }
    private void Refresh()
    {
        RefreshBuyItem();
        RefreshItem();
    }
    private void RefreshItem()
    {
        if (m_collocationConfig == null || m_collocationConfig.isGet())
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
            m_labelName.text = m_collocationConfig.Iitem.name;
        }
    }
    private void RefreshBuyItem()
    {
        if (m_collocationConfig == null) return;
        // A set always has three parts, so both serialized lists need at least three entries.
        int[] ids = new int[]{m_collocationConfig.itemIDA,m_collocationConfig.itemIDB,m_collocationConfig.itemIDC};
        for (int i = 0; i < ids.Length; i++)
        {
            Item item = ItemManager.instance.GetItem(ids[i]);
            GameHelper.SetSpriteCustom(m_spriteListItemSpriteName[i],item.spriteName);
            // A part counts as not bought when its count is zero or below.
            m_objectNotBuy[i].SetActive(item.Count <= 0);
        }
    }
    public void OnClickUnlockCollocationBackpack()
    {
        collocation(PayPosCustom.背包);
    }
    public void OnClickUnlockCollocationHat()
    {
        collocation(PayPosCustom.帽子);
    }
    public void OnClickUnlockCollocationPet()
    {
        collocation(PayPosCustom.宠物);
    }
    private void collocation(PayPosCustom pay)
    {
        // Payment starts only for an existing set that has not been obtained yet.
        if (m_collocationConfig != null && !m_collocationConfig.isGet())
        {
            GameHelper.dealPay(m_collocationConfig, DealReason.Default, pay, null);
        }
    }
    public void OnClickUnlockColocationEquipment()
    {
        collocation(PayPosCustom.装备);
    }
}
