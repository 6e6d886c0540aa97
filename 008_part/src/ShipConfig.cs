/*
 * Describes one ship read from data, linking an item ID to its pay IDs and per-level property
 * values. Pay IDs and property values are kept as comma-separated strings and parsed on each call,
 * and the item is fetched from ItemManager on first use. dealSuccess applies a finished deal by
 * granting or upgrading that item.
 */
using System;
using UnityEngine;

public class ShipConfig : IItemData, IPayData
{
    public int itemID;
    public int index;
    public string propertyInfo;
    public int unlockPayID;
    public int QuickUpgradeID;
    public string UpgradePayID;
    public int maxLevel;
    public int minLevel;

    private Item _item;
    public void init()
    {

    }

    /// <summary>
    /// Values sit in blocks of maxLevel per index: with maxLevel 5, index 1 and level 2 read
    /// element 7. Empty or unparsable data returns 0.
    /// </summary>
    public int getPropertyInfoByLevel(int level, int index)
    {
        if (!string.IsNullOrEmpty (propertyInfo)) {
            int info;
            string[] arr = propertyInfo.Split(',');
            if(int.TryParse( arr[level + index * maxLevel],out info))return info;
        }
        return 0;
    }
    public Item Iitem
    {
        get
        {
            if (_item == null)
                _item = ItemManager.instance.GetItem(itemID);
            return _item;
        }
    }

    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.Unlock:
                // Adds just enough to bring the count to one: a count of 0 adds 1, and a count of
                // 1 adds 0.
                ItemManager.instance.AddItem(itemID, 1 - Iitem.Count);
                ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                 break;
            case DealReason.QuickUpgrade:
                 ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                 break;
            case DealReason.Upgrade:
                 ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                 break;
            default:
                 break;
        }
    }

    public int getMaxLevel()
    {
        return maxLevel;
    }

    public int getMinLevel()
    {
        return minLevel;
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return QuickUpgradeID;
    }

    public int getPayConfigIDQuickReborn()
    {
        return -1;
    }

    public int getPayConfigIDUnlock()
    {
        return unlockPayID;
    }

    public int getPayConfigIDUpgradeByLevel(int level)
    {
        // Level is one-based, so level 1 reads the first ID, and levels past the end of the list
        // reuse the last ID. Returns -1 when the string is empty or the entry is unparsable.
        level--;
        if (!string.IsNullOrEmpty(UpgradePayID))
        {
            int index;
            string[] arrID = UpgradePayID.Split(',');
            level = Mathf.Min(arrID.Length - 1, level);
            if (int.TryParse(arrID[level], out index))
            {
                return index;
            }
        }
        return -1;
    }

    public bool isGet()
    {
        // Item 1300 counts as owned without being held, matching the default current ship in
        // ShipManager.
        return this.itemID == 1300 || this.Iitem.Count > 0;
    }

    public int getRebornMaxCount()
    {
        return 0;
    }
}
