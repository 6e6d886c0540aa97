/*
 * Holds one box collider as plain data: its name, local position, rotation and scale, and the
 * collider's center and size. Serialize passes each field by ref to the DataSerializer, so the
 * serializer may assign it as well as read it. Each key string matches its field name.
 */
using System;
using UnityEngine;

[Serializable]
public class BoxColliderData : IDataSerializable
{
    [DataSerializable]
    public string name;                                     //名字

    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;

    [DataSerializable]
    public Vector3 colliderCenter;
    [DataSerializable]
	public Vector3 colliderSize;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);

        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);

        dataSerializer.Serialize("colliderCenter", ref colliderCenter);
		dataSerializer.Serialize("colliderSize", ref colliderSize);
    }
}
