/// <summary>
/// The companions of data/CompanionAttr by item id; index counts from 1. A level names the
/// companions that fight in it (ModelLevelMessage.getSkillIDs), so the manager keeps no saved
/// choice: ICurrentID holds only what was set in this session, -1 at first.
/// </summary>
public class CompanionManager : DressUpManager<CompanionConfig>, IManager
{
    private static CompanionManager s_instance = null;

    private CompanionManager() : base("CompanionAttr", null)
    {
    }

    public static CompanionManager instance
    {
        get
        {
            if (null == s_instance)
            {
                s_instance = new CompanionManager();
            }
            return s_instance;
        }
    }

    public CompanionConfig getCompanionByIndex(int index)
    {
        return getConfigByIndex(index);
    }

    public CompanionConfig getCompanionByItemID(int itemID)
    {
        return getConfigByItemID(itemID);
    }
}
