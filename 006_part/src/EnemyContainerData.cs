using UnityEngine;

/// <summary>
/// Data of enemy container.
/// </summary>
public class EnemyContainerData : IDataSerializable
{
    /// <summary>
    /// Container position.
    /// </summary>
    [DataSerializable]
    public Vector3 localPosition;

    /// <summary>
    /// Container rotation.
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation;

    /// <summary>
    /// Container scale.
    /// </summary>
    [DataSerializable]
    public Vector3 localScale;

    /// <summary>
    /// The ID of enemy container.
    /// </summary>
    [DataSerializable]
    public int containerID;

    /// <summary>
    /// The minimal distance of player to show enemies in this container.
    /// </summary>
    [DataSerializable]
    public float activeDistance;

    /// <summary>
    /// Attack behaviour keep duration.
    /// </summary>
    [DataSerializable]
    public float keepDuration;

    /// <summary>
    /// Attack behaviour keep distance.
    /// </summary>
    [DataSerializable]
    public float keepDistance;

    /// <summary>
    /// Attack behaviour keep speed.
    /// </summary>
    [DataSerializable]
    public float keepSpeed;

    /// <summary>
    /// 关联障碍物ID
    /// </summary>
    [DataSerializable]
    public string relativeObstacleGroupId;

    /// <summary>
    ///每一段的攻击数据
    /// </summary>
    [DataSerializable]
    public string attackStepData;
    
    /// <summary>
    /// Serialize or deserialize the data of this data serializer instance.
    /// </summary>
    /// <param name="dataSerializer">
    /// The data serializer.
    /// </param>
    public void Serialize(DataSerializer dataSerializer)
    {
        // Each call both writes and reads its field, depending on the serializer's direction, so a
        // field left out here is neither saved nor loaded. The string is the name the value is
        // stored under: renaming the field changes nothing, while changing the string changes the
        // stored name.
        dataSerializer.Serialize ("localPosition", ref localPosition);
        dataSerializer.Serialize ("localRotation", ref localRotation);
        dataSerializer.Serialize ("localScale", ref localScale);
        // EnemyControlData stores its own containerID under this same key.
        dataSerializer.Serialize ("containerID", ref containerID);
        dataSerializer.Serialize ("activeDistance", ref activeDistance);
        // The three keep* keys are repeated with identical names on EnemyControlData.
        dataSerializer.Serialize ("keepDuration", ref keepDuration);
        dataSerializer.Serialize ("keepDistance", ref keepDistance);
        dataSerializer.Serialize ("keepSpeed", ref keepSpeed);
        dataSerializer.Serialize ("relativeObstacleGroupId", ref relativeObstacleGroupId);
        dataSerializer.Serialize ("attackStepData", ref attackStepData);

    }
}
