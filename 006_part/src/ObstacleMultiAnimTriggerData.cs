/*
 * Holds a single activeTime value, 2 by default, which is serialized under the key "activeTime"
 * and copied across by SetData.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleMultiAnimTriggerData: IDataSerializable
{
    /// <summary>
    /// 持续时间
    /// </summary>
    [DataSerializable]
    public float activeTime = 2f;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("activeTime", ref this.activeTime);
    }

    public void SetData(ObstacleMultiAnimTriggerData other)
    {
        this.activeTime = other.activeTime;
    }
}
