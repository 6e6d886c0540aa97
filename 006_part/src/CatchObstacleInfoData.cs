/*
 * Stores a catch obstacle's local position, rotation and scale, all as Vector3. Serialize passes
 * each one by ref to the DataSerializer under its field name.
 */
using System;
using UnityEngine;

[Serializable]
public class CatchObstacleInfoData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;

    [DataSerializable]
    public Vector3 localRotation;

    [DataSerializable]
    public Vector3 localScale;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
    }
}
