using UnityEngine;

/// <summary>
/// What the dress-up rows (hats, backpacks, equipment, companions) share: the item, the pay ids and
/// the levels. Levels count from 1; comma lists are read by position.
/// </summary>
public class DressUpConfig : IItemData, IPayData
{
    public int itemID;
    public int index;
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
        return getIntFromString(upgradePayConfigIDs, level - 1);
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
    public static int getIntFromString(string st, int position)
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
