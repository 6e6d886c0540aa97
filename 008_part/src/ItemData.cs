/*
 * Serializable item record whose Iitem property fetches its ItemManager item on first use and
 * caches it.
 */
using UnityEngine;

[System.Serializable]
public class ItemData : IItemData  {
    public int itemID;

    Item m_item;
    public Item Iitem
    {
        get { if (m_item == null) { m_item = ItemManager.instance.GetItem(itemID); } return m_item; }
    }
    public int count;
}
