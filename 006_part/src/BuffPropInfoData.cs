/*
 * Describes one placed buff prop: a type code, its local transform, a spawn ID and how long its
 * buff lasts, plus a show rate, collider size and visibility flag. Serialize passes every field by
 * ref to the DataSerializer, keyed by the field name.
 */
using System;
using UnityEngine;

[Serializable]
public class BuffPropInfoData : IDataSerializable {
    [DataSerializable]
    public int type;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public float buffKeepDuration;
    /// <summary>
    /// Field initializers give a new instance a show rate of 1, a unit-sized collider and isShow
    /// true, while every other field starts at zero.
    /// </summary>
    [DataSerializable]
    public float showRate = 1;
    [DataSerializable]
    public Vector3 colliderSize = Vector3.one;
    [DataSerializable]
    public bool isShow = true;

    public void Serialize(DataSerializer dataSerializer) {
        dataSerializer.Serialize("type", ref type);

        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("buffKeepDuration", ref buffKeepDuration);
        dataSerializer.Serialize("showRate", ref showRate);
        dataSerializer.Serialize("colliderSize", ref colliderSize);
        dataSerializer.Serialize("isShow", ref isShow);
    }
}
