/// <summary>
/// The equipment of data/EquipmentAttr by item id. The equipped piece is saved under
/// "equipment_current_itemID" (-1 when none) and put into G_DataType.EQUIPMENTID as its offset
/// from item 850, where AdditionManager reads it. Index counts from 1.
/// </summary>
public class EquipmentManage : DressUpManager<EquipmentConfig>, IManager
{
    private const int c_itemIDStart = 850;
    private static EquipmentManage s_instance = null;

    private EquipmentManage() : base("EquipmentAttr", "equipment_current_itemID")
    {
    }

    public static EquipmentManage instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new EquipmentManage();
            }
            return s_instance;
        }
    }

    public EquipmentConfig getEquipmentByIndex(int index)
    {
        return getConfigByIndex(index);
    }

    public EquipmentConfig getEquipmentByItemID(int itemID)
    {
        return getConfigByItemID(itemID);
    }

    public int getCurEquipmentItemID()
    {
        return ICurrentID;
    }

    public void setCurEquipmentItemID(int itemID)
    {
        ICurrentID = itemID;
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
            GameDataManager.setVal(G_DataType.EQUIPMENTID, value == -1 ? -1 : value - c_itemIDStart);
        }
    }
}
