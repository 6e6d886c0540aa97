/// <summary>
/// A rider's pay side: unlockPayItemId and quickPayItemId are pay config ids, upgradePayConfigId
/// lists one per level from level 1.
/// </summary>
public partial class Rider
{
    /// <summary>
    /// Caches the ItemManager lookup on first read; a null result is looked up again on the next
    /// read.
    /// </summary>
    private Item _item;

    public Item Iitem
    {
        get
        {
            if (_item == null)
            {
                _item = ItemManager.instance.GetItem(itemId);
            }
            return _item;
        }
    }

    /// <summary>
    /// Unlock adds one of the rider's item and then sets its level to toLevel. Upgrade and
    /// QuickUpgrade only set the level. The level is not copied anywhere here; it is read through
    /// Iitem.
    /// </summary>
    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.Unlock:
                GameHelper.AddItemTo(ItemManager.instance, itemId, 1);
                ItemManager.instance.UpgradeItemTo(itemId, toLevel);
                break;
            case DealReason.Upgrade:
            case DealReason.QuickUpgrade:
                ItemManager.instance.UpgradeItemTo(itemId, toLevel);
                break;
        }
    }

    public int getPayConfigIDUnlock()
    {
        return unlockPayItemId;
    }

    public int getPayConfigIDUpgradeByLevel(int level)
    {
        // upgradePayConfigId is read at index level - 1, so level 1 reads entry 0.
        return DressUpConfig.getIntFromString(upgradePayConfigId, level - 1);
    }

    public int getPayConfigIDQuickReborn()
    {
        return -1;
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return quickPayItemId;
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
        // Reads the cached Iitem; the rider counts as got once the item count is above zero.
        return Iitem.Count > 0;
    }
}
