using System;
using UnityEngine;

/// <summary>
/// 怪物掉落金币配置
/// </summary>
[Serializable]
public class EnemyLostCoin
{
    /// <summary>
    /// 怪物等级
    /// </summary>
    [UniName("怪物等级")]
	public int level;
    /// <summary>
    /// 可掉落金币数最小值
    /// </summary>
    [UniName("最小金币数")]
    public int minCount;
    /// <summary>
    /// 可掉落金币数最大值
    /// </summary>
    [UniName("最大金币数")]
    public int maxCount;
}
