/// <summary>
/// One piece of equipment, a row of data/EquipmentAttr. Levels count from 1; propertyInfo holds
/// maxLevel addition ids per property, so a level and a property index pick one entry.
/// </summary>
public class EquipmentConfig : DressUpConfig, IPropertyData
{
    public int getPropertyDataByLevel(int level, int index)
    {
        return getIntFromString(propertyInfo, level - 1 + index * maxLevel);
    }
}
