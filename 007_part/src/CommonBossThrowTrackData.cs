using System;
using UnityEngine;

/// <summary>
/// Throw settings for a boss: mode, track, type and parabola parameters.
/// </summary>
[Serializable]
public class CommonBossThrowTrackData
{
    public ThrowMode throwMode;


    public EnemyControl.TrackType trackType;

    public CommonBossThrowType throwType;//投掷类型

    /// <summary>
    /// 投抛目标距离
    /// </summary>
    public float distance;

    /// <summary>
    /// 抛物线起始速度
    /// </summary>
    public float startSpeed;


    /// <summary>
    /// 投抛时的水平速度
    /// </summary>
    public float runSpeed;

    /// <summary>
    /// 投抛抛行时间
    /// </summary>
    public float duration;
}
