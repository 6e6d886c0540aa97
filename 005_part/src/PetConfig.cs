/// <summary>
/// One pet's row of the pet configs (data/PetAttr): its place in the pet list, the levels it
/// evolves through and its pay config ids, upgradePayConfigIDs holding one per level from level 1.
/// </summary>
public class PetConfig
{
    public int itemID;
    public int index;
    public bool off;
    public int minLevel = 1;
    public int maxLevel = 3;
    public int unlockPayConfigID;
    public int quickUpgradePayConfigId;
    public string upgradePayConfigIDs;
}
