using System;
using System.Collections.Generic;

/// <summary>
/// 玩家技能:金箍棒
/// </summary>
[System.Serializable]
public class PlayerSkill
{
    /// <summary>
    /// 道具Id--技能升级消耗物品配置的道具
    /// </summary>
    public int itemId = 170;
    /// <summary>
    /// 未解锁是解锁所需的金钱
    /// </summary>
    public int unlockPrice = 1;
    
    
    /// <summary>
    /// 技能的第一阶段等级Id
    /// </summary>
    public string levelIdStr = "";
    /// <summary>
    /// 技能的最大等级
    /// </summary>
    public int maxLevel = 5;
    /// <summary>
    /// 技能等级Ids
    /// </summary>
    public List<int> levelIds = new List<int>();
}

/// <summary>
/// 玩家技能等级配置--技能等级配置表ID,技能等级--配置技能的威力加成ID
/// </summary>
[System.Serializable]
public class PlayerSKillLevelCfg
{
    /// <summary>
    /// 技能每个等级的配置Id
    /// </summary>
    public int levelId = 1;
    /// <summary>
    /// 升级每个等级花费
    /// </summary>
    public int upgradePrice = 1;
    /// <summary>
    /// 阶段对应的加成id--技能威力加成表
    /// </summary>
    public int additionId = 1;
}
