/*
 * Stores the settings for an obstacle's curve effect (an on/off flag, a 2D target, a distance and
 * a duration), serializes them by key and can copy them from another instance through SetData.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleComponentCurvedVO :IDataSerializable {
    /// <summary>
    /// 是否开启弯曲
    /// </summary>
    [DortanorInspectorLabel("是否弯曲")]
    [DataSerializable]
    public bool isOpen = true;

    /// <summary>
    /// 弯曲目标
    /// </summary>
    [DataSerializable]
    [DortanorInspectorLabel("弯曲目标")]
    public Vector2 target = Vector2.zero;

    /// <summary>
    ///弯曲距离
    /// </summary> 
    [DortanorInspectorLabel("弯曲距离")]
    [DataSerializable]
    public float distance = 100;

    /// <summary>
    /// 动画时间
    /// </summary>
    [DortanorInspectorLabel("动画时间")]
    [DataSerializable]
    public float duration = 2;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("isOpen", ref isOpen);
        dataSerializer.Serialize("target", ref target);
        dataSerializer.Serialize("distance", ref distance);
        dataSerializer.Serialize("duration", ref duration);
    }

    public void SetData(ObstacleComponentCurvedVO other)
    {
        this.isOpen = other.isOpen;
        // Set overwrites x and y of this instance's own target in place, and because Vector2 is a
        // struct a later change to other.target does not reach this copy.
        this.target.Set(other.target.x, other.target.y);
        this.distance = other.distance;
        this.duration = other.duration;
    }
}
