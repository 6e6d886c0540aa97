/*
 * Serialize passes every field by ref to DataSerializer under its field name, so the serializer
 * can read the trigger's transform, type, relation string and sphere settings or write them back.
 * The defaults give a new object an identity rotation, unit scale and a collider radius of 1.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved form of a MultiFuncTrigger and its SphereCollider; type is MultiFuncTrigger.TriggerType
/// as a number.
/// </summary>
[Serializable]
public class MultiFuncTriggerData : IDataSerializable
{
    [DataSerializable]
    public string name;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation = Quaternion.identity;
    [DataSerializable]
    public Vector3 localScale = Vector3.one;
    [DataSerializable]
    public int type;
    [DataSerializable]
    public string relationData;
    [DataSerializable]
    public Vector3 colliderCenter;
    [DataSerializable]
    public float colliderRadius = 1f;

    /// <summary>
    /// The keys repeat the field names exactly. A new field needs its own line here, or it is left
    /// out of the serialized data.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("type", ref type);
        dataSerializer.Serialize("relationData", ref relationData);
        dataSerializer.Serialize("colliderCenter", ref colliderCenter);
        dataSerializer.Serialize("colliderRadius", ref colliderRadius);
    }
}
