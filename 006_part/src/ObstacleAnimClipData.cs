/*
 * Holds one named animation clip setting, with its wrap mode kept as a plain int and a playback
 * speed that defaults to 1, and hands each field to a DataSerializer under a string key.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleAnimClipData : IDataSerializable
{
    /// <summary>
    /// 名称
    /// </summary>
    [DataSerializable]
    public string name;

    /// <summary>
    /// 播放方式
    /// </summary>
    [DataSerializable]
    public int wrapMode;

    /// <summary>
    /// 播放速度
    /// </summary>
    [DataSerializable]
    public float speed = 1f;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref this.name);
        dataSerializer.Serialize("speed", ref this.speed);
        dataSerializer.Serialize("wrapMode", ref this.wrapMode);
    }
}
