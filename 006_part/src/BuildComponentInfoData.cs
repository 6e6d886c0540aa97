/*
 * Holds an obstacle plugin's settings: move and rotate type codes, a target vector, speed,
 * acceration and activation distance, and a nested animation clip. Serialize passes the plain
 * fields by ref under their own names. The nested ObstacleAnimClipData goes through the default
 * factory for that type.
 */
using System;
using UnityEngine;

//障碍物插件信息
[Serializable]
public class BuildComponentInfoData : IDataSerializable
{

    [DataSerializable]
    public int moveType;

    [DataSerializable]
    public int rotateType;

    [DataSerializable]
    public Vector3 target;

    [DataSerializable]
    public float speed;

    [DataSerializable]
    public float acceration;

    [DataSerializable]
    public float activeDis;

    [DataSerializable]
    public ObstacleAnimClipData animClip;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("moveType", ref moveType);
        dataSerializer.Serialize("rotateType", ref rotateType);
        dataSerializer.Serialize("target", ref target);
        dataSerializer.Serialize("speed", ref speed);

        dataSerializer.Serialize("acceration", ref acceration);
        dataSerializer.Serialize("activeDis", ref activeDis);
        dataSerializer.Serialize<ObstacleAnimClipData>("animClip", ref animClip, DefaultDataSerializableFactory<ObstacleAnimClipData>.Instance);
    }
}
