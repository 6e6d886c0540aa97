/*
 * Describes one timed step for an obstacle: its play state, its command type, a target object, a
 * move destination, timing values and a string. Serialize writes the state, type, gap, position,
 * time and string by key. SetData copies those same six values from another step.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleMoreData :IDataSerializable {
    /// <summary>
    /// 播放的状态
    /// </summary>
    [DataSerializable]
    public ObstacleMoreState state = ObstacleMoreState.初始化;

    /// <summary>
    /// 间距
    /// </summary>
    public float gapTime;

    /// <summary>
    /// 指令类型
    /// </summary>
    [DataSerializable]
    public ObstacleMoreItemType type = ObstacleMoreItemType.显示 ;

    /// <summary>
    /// 目标
    /// </summary>
    public GameObject target;

    /// <summary>
    /// 如果是移动的话，设置的目标位置
    /// </summary>
    public Vector3 Vec;

    /// <summary>
    /// 执行当前的时间
    /// </summary>
    public float time;

    /// <summary>
    /// 字符串类型
    /// </summary>
    public String str;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize<ObstacleMoreState>("state", ref state);
        dataSerializer.Serialize("gapTime", ref gapTime);
        dataSerializer.Serialize<ObstacleMoreItemType>("type", ref type);
        dataSerializer.Serialize("Vec", ref Vec);
        dataSerializer.Serialize("time", ref time);
        dataSerializer.Serialize("str", ref str);
    }

    /// <summary>
    /// The target GameObject is neither serialized nor copied here, so after SetData this instance
    /// keeps whatever target it already had.
    /// </summary>
    public void SetData(ObstacleMoreData other) {
        this.state = other.state;
        this.gapTime = other.gapTime;
        this.type = other.type;
        this.Vec = other.Vec;
        this.time = other.time;
        this.str = other.str;
    }
}
