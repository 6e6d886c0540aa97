/// <summary>
/// The backpacks of data/BackpackAttr by item id. The carried backpack is saved under
/// "backpack_current_itemID" (-1 when none) and put into G_DataType.BACKPACK as its offset from
/// item 500, where AdditionManager reads it. Index counts from 1.
/// </summary>
public class BackpackManager : DressUpManager<BackpackConfig>, IManager
{
    private const int c_itemIDStart = 500;
    private static BackpackManager s_instance = null;

    private BackpackManager() : base("BackpackAttr", "backpack_current_itemID")
    {
    }

    public static BackpackManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new BackpackManager();
            }
            return s_instance;
        }
    }

    public int getBackpackCount()
    {
        return getCount();
    }

    public BackpackConfig getBackpackConfigByIndex(int index)
    {
        return getConfigByIndex(index);
    }

    public BackpackConfig getBackpackConfigByItemID(int itemID)
    {
        return getConfigByItemID(itemID);
    }

    public int getCurBackpackItemID()
    {
        return ICurrentID;
    }

    public void setCurBackpackItemID(int itemID)
    {
        ICurrentID = itemID;
    }

    public void syncBackpackByItemID(int itemID)
    {
        syncByItemID(itemID);
    }

    public override int ICurrentID
    {
        get
        {
            return base.ICurrentID;
        }
        set
        {
            base.ICurrentID = value;
            GameDataManager.setVal(G_DataType.BACKPACK, value == -1 ? -1 : value - c_itemIDStart);
        }
    }
}
