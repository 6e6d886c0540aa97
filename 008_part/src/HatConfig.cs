/// <summary>
/// One hat of the dress-up screen, a row of data/HatAttr. Levels count from 1; propertyInfo holds
/// maxLevel addition ids per property, so a zero-based level and a property index pick one entry.
/// </summary>
public class HatConfig : DressUpConfig
{
    public bool off;
    public string gradeSprite;

    public int getPropertyInfoByLevel(int level, int index)
    {
        return getIntFromString(propertyInfo, level + index * maxLevel);
    }

    public int getUpgradePayConfigIDByLevel(int level)
    {
        return getPayConfigIDUpgradeByLevel(level);
    }
}
