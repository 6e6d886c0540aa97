using UnityEngine;

/// <summary>
/// One hat of the dress-up screen, a row of data/HatAttr. Levels count from 1; propertyInfo holds
/// maxLevel addition ids per property, so a zero-based level and a property index pick one entry.
/// </summary>
public class HatConfig : IItemData, IPayData
{
    public int itemID;
    public int index;
    public bool off;
    public string gradeSprite;
    public string propertyInfo;
    public int unlockPayConfigID;
    public int quickUpgradePayConfigId;
    public string upgradePayConfigIDs;
    public int maxLevel = 5;
    public int minLevel = 1;

    private Item _item;

    public Item Iitem
    {
        get
        {
            if (_item == null)
            {
                _item = ItemManager.instance.GetItem(itemID);
            }
            return _item;
        }
    }

    public int getPropertyInfoByLevel(int level, int index)
    {
        return getIntFromString(propertyInfo, level + index * maxLevel);
    }

    public int getUpgradePayConfigIDByLevel(int level)
    {
        return getIntFromString(upgradePayConfigIDs, level - 1);
    }

    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.Unlock:
                GameHelper.AddItemTo(ItemManager.instance, itemID, 1);
                ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                break;
            case DealReason.Upgrade:
            case DealReason.QuickUpgrade:
                ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                break;
        }
    }

    public int getPayConfigIDUnlock()
    {
        return unlockPayConfigID;
    }

    public int getPayConfigIDUpgradeByLevel(int level)
    {
        return getUpgradePayConfigIDByLevel(level);
    }

    public int getPayConfigIDQuickReborn()
    {
        return -1;
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return quickUpgradePayConfigId;
    }

    public int getMaxLevel()
    {
        return maxLevel;
    }

    public int getMinLevel()
    {
        return minLevel;
    }

    public bool isGet()
    {
        return Iitem.Count > 0;
    }

    public int getRebornMaxCount()
    {
        return 0;
    }

    /// <summary>
    /// Entry at a position of a comma list; a position outside the list reads the nearest end, and
    /// an empty list or a bad entry reads 0.
    /// </summary>
    private static int getIntFromString(string st, int position)
    {
        if (!string.IsNullOrEmpty(st))
        {
            string[] strList = st.Split(',');
            int intTemp;
            if (int.TryParse(strList[Mathf.Clamp(position, 0, strList.Length - 1)], out intTemp))
            {
                return intTemp;
            }
        }
        return 0;
    }
}
