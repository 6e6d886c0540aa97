/*
 * Serialize passes every field by ref to DataSerializer under a key spelled like the field, so the
 * serializer can read each value or write it back. This covers the animation type, the frame
 * counts, the time, the clip names, the speed, the waypoint and offset, and the position.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved form of KeyframeAnimAttribute; the enum is kept as its number.
/// </summary>
[Serializable]
public class KeyframeAnimAttributeData : IDataSerializable
{
    [DataSerializable]
    public int keyframeAnimType;
    [DataSerializable]
    public int keyframe;
    [DataSerializable]
    public int totalFrame;
    [DataSerializable]
    public float time;
    [DataSerializable]
    public string runAnimName;
    [DataSerializable]
    public string keyframeAnimName;
    [DataSerializable]
    public float playerSpeed;
    [DataSerializable]
    public int wayPointIndex;
    [DataSerializable]
    public float deltaDistance;
    [DataSerializable]
    public Vector3 position;

    /// <summary>
    /// The key strings match the field names one for one. A field added to this class is never
    /// handed to the serializer unless a matching line is added here.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("keyframeAnimType", ref keyframeAnimType);
        dataSerializer.Serialize("keyframe", ref keyframe);
        dataSerializer.Serialize("totalFrame", ref totalFrame);
        dataSerializer.Serialize("time", ref time);
        dataSerializer.Serialize("runAnimName", ref runAnimName);
        dataSerializer.Serialize("keyframeAnimName", ref keyframeAnimName);
        dataSerializer.Serialize("playerSpeed", ref playerSpeed);
        dataSerializer.Serialize("wayPointIndex", ref wayPointIndex);
        dataSerializer.Serialize("deltaDistance", ref deltaDistance);
        dataSerializer.Serialize("position", ref position);
    }
}
