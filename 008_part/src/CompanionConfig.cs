/// <summary>
/// One companion, a row of data/CompanionAttr: its skill, head icon and per-level properties. Levels
/// count from 1; propertyInfo holds maxLevel addition ids per property and starNumbers one star
/// count per level, both read by a zero-based level.
/// </summary>
public class CompanionConfig : DressUpConfig
{
    public int skillID;
    public string headIcon;
    public string starNumbers;

    public int getPropertyByLevel(int level, int index)
    {
        return getIntFromString(propertyInfo, level + index * maxLevel);
    }

    public int getStarNumberByLevel(int level)
    {
        return getIntFromString(starNumbers, level);
    }
}
