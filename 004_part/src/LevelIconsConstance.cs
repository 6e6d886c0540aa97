/// <summary>
/// Pay-config ids of the stamina purchases, as ModelLevelConfig numbers them.
/// </summary>
public enum LevelIconsConstance
{
    LEVEL_PHYSICAL_ADD = ModelLevelConfig.physicPayConfigId,
    LEVEL_PHYSICAL_INFINITE = ModelLevelConfig.endLessPayConfigId,
}
