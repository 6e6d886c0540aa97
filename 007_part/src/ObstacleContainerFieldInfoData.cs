/*
 * Stores a container's settings for the project's DataSerializer. Its [DataSerializable] fields
 * have the same names and starting values as ObstacleContainerFieldInfo, and its Serialize method
 * passes each one by ref under a key equal to the field's name. No field here is a nested record,
 * so no call needs a factory.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved form of ObstacleContainerFieldInfo; enums are kept as their numbers.
/// </summary>
[Serializable]
public class ObstacleContainerFieldInfoData : IDataSerializable
{
    [DataSerializable]
    public int containerId;
    /// <summary>
    /// type and activeType are ints here, so reordering the members of an enum whose numbers they
    /// carry would change what stored records read back as.
    /// </summary>
    [DataSerializable]
    public int type;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation = Quaternion.identity;
    [DataSerializable]
    public Vector3 localScale = Vector3.one;
    [DataSerializable]
    public bool openDistanceMode;
    [DataSerializable]
    public Vector3 center;
    [DataSerializable]
    public Vector3 size = Vector3.one;
    [DataSerializable]
    public int activeType;
    [DataSerializable]
    public float activeDistance = 50f;
    [DataSerializable]
    public float moveSpeed = 1f;
    [DataSerializable]
    public Vector3 moveStart;
    [DataSerializable]
    public Vector3 moveEnd;
    [DataSerializable]
    public Vector3 PointB;
    [DataSerializable]
    public float rotationSmooth;
    [DataSerializable]
    public bool isLoop;
    [DataSerializable]
    public bool AutoClose;
    /// <summary>
    /// The two spline arrays are index-aligned pairs, as ObstacleContainer.Serialized fills them
    /// with one node's position and rotation at the same index. Both start empty rather than null.
    /// </summary>
    [DataSerializable]
    public Vector3[] splineNodePos = new Vector3[0];
    [DataSerializable]
    public Quaternion[] splineNodeRot = new Quaternion[0];

    /// <summary>
    /// Calls run in field order, one per field; a field added to this class is stored only once it
    /// gets its own call here.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("containerId", ref containerId);
        dataSerializer.Serialize("type", ref type);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("openDistanceMode", ref openDistanceMode);
        dataSerializer.Serialize("center", ref center);
        dataSerializer.Serialize("size", ref size);
        dataSerializer.Serialize("activeType", ref activeType);
        dataSerializer.Serialize("activeDistance", ref activeDistance);
        dataSerializer.Serialize("moveSpeed", ref moveSpeed);
        dataSerializer.Serialize("moveStart", ref moveStart);
        dataSerializer.Serialize("moveEnd", ref moveEnd);
        dataSerializer.Serialize("PointB", ref PointB);
        dataSerializer.Serialize("rotationSmooth", ref rotationSmooth);
        dataSerializer.Serialize("isLoop", ref isLoop);
        dataSerializer.Serialize("AutoClose", ref AutoClose);
        dataSerializer.Serialize("splineNodePos", ref splineNodePos);
        dataSerializer.Serialize("splineNodeRot", ref splineNodeRot);
    }
}
