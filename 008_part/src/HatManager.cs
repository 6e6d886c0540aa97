/// <summary>
/// The hats of data/HatAttr by item id; the worn hat is saved under "hat_current_itemID" (-1 when
/// none is worn). Index counts from 1 in the table's order of the index field.
/// </summary>
public class HatManager : DressUpManager<HatConfig>
{
    private static HatManager s_instance = null;

    private HatManager() : base("HatAttr", "hat_current_itemID")
    {
    }

    public static HatManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new HatManager();
            }
            return s_instance;
        }
    }

    public int getHatConfigCount()
    {
        return getCount();
    }

    public HatConfig getHatConfigByIndex(int index)
    {
        return getConfigByIndex(index);
    }

    public HatConfig getHatConfigByItemID(int itemID)
    {
        return getConfigByItemID(itemID);
    }

    public int getCurHatItemID()
    {
        return ICurrentID;
    }

    public void setCurHatItemID(int itemID)
    {
        ICurrentID = itemID;
    }

    public void syncHatByItemID(int itemID)
    {
        syncByItemID(itemID);
    }
}
