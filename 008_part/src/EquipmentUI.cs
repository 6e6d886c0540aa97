/// <summary>
/// The equipment screen of the dress-up menu: one piece at a time by its index, counting from 1,
/// with unlock, upgrade, quick upgrade and equip. Index 0 is the gift-pack slot, shown while the
/// pack is not yet owned; unlocking it opens the pack's gift popup.
/// </summary>
public class EquipmentUI : DressUpPage<EquipmentConfig>
{
    private const string c_name = "EquipmentUI";
    private static EquipmentUI s_instance;

    public static void Show(int index)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        s_instance.init(index);
    }

    protected override string panelName
    {
        get
        {
            return c_name;
        }
    }

    protected override PayPosCustom payPos
    {
        get
        {
            return PayPosCustom.装备界面;
        }
    }

    protected override void setInstance()
    {
        s_instance = this;
    }

    protected override int getCount()
    {
        return EquipmentManage.instance.getCount();
    }

    protected override EquipmentConfig getConfig(int index)
    {
        return EquipmentManage.instance.getEquipmentByIndex(index);
    }

    protected override bool isCurrent(EquipmentConfig config)
    {
        return EquipmentManage.instance.getCurEquipmentItemID() == config.itemID;
    }

    protected override void setCurrent(EquipmentConfig config)
    {
        EquipmentManage.instance.setCurEquipmentItemID(config.itemID);
    }
}
