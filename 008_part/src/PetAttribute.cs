/// <summary>
/// One pet's state; m_EvoLevel counts from 1. Its pay side reads the pet's row m_Config.
/// </summary>
public class PetAttribute : IPayData
{
    public int m_PetID;
    public int m_EvoLevel;
    public PetConfig m_Config;

    public Item Iitem
    {
        get
        {
            return ItemManager.instance.GetItem(m_PetID);
        }
    }

    /// <summary>
    /// Applies a finished deal through ItemManager. Unlock first adds one of the pet's item, so
    /// isGet turns true, and then raises the item to toLevel. Upgrade and QuickUpgrade only raise
    /// the level, and any other reason changes no item.
    /// </summary>
    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.Unlock:
                GameHelper.AddItemTo(ItemManager.instance, m_PetID, 1);
                ItemManager.instance.UpgradeItemTo(m_PetID, toLevel);
                break;
            case DealReason.Upgrade:
            case DealReason.QuickUpgrade:
                ItemManager.instance.UpgradeItemTo(m_PetID, toLevel);
                break;
        }
        // This runs for every reason and re-reads the level from the item, so m_EvoLevel follows
        // ItemManager.
        m_EvoLevel = Iitem.Level;
    }

    public int getPayConfigIDUnlock()
    {
        return m_Config.unlockPayConfigID;
    }

    public int getPayConfigIDUpgradeByLevel(int level)
    {
        // upgradePayConfigIDs is read at index level - 1, so level 1 reads entry 0 and level 3
        // reads entry 2.
        return DressUpConfig.getIntFromString(m_Config.upgradePayConfigIDs, level - 1);
    }

    public int getPayConfigIDQuickReborn()
    {
        return -1;
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return m_Config.quickUpgradePayConfigId;
    }

    public int getMaxLevel()
    {
        return m_Config.maxLevel;
    }

    public int getMinLevel()
    {
        return m_Config.minLevel;
    }

    public bool isGet()
    {
        // The pet counts as got once its item count is above zero, as the Unlock branch of
        // dealSuccess makes it.
        return Iitem.Count > 0;
    }

    public int getRebornMaxCount()
    {
        return 0;
    }
}
