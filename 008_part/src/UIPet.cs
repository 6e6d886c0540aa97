/// <summary>
/// The pet screen of the dress-up menu (the older pets of PetManager): one pet at a time by its
/// index, counting from 1, with unlock, upgrade, quick upgrade and taking it into runs. Index 0 is
/// the gift-pack slot, shown while the pack is not yet owned; unlocking it opens the pack's gift
/// popup.
/// </summary>
public class UIPet : DressUpPage<PetAttribute>
{
    private const string c_name = "UIPet";
    private static UIPet s_instance;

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
            return PayPosCustom.宠物界面;
        }
    }

    protected override void setInstance()
    {
        s_instance = this;
    }

    protected override int getCount()
    {
        return PetManager.instance.PetCount;
    }

    protected override PetAttribute getConfig(int index)
    {
        return PetManager.instance.GetPetAttribute(PetManager.instance.getPetConfigByIndex(index).itemID);
    }

    protected override bool isCurrent(PetAttribute config)
    {
        return PetManager.instance.getCurPetItemID() == config.m_PetID;
    }

    protected override void setCurrent(PetAttribute config)
    {
        PetManager.instance.ICurrentID = config.m_PetID;
    }
}
