/*
 * Serializable record of a local transform plus radius, center and an integer type; Serialize
 * passes each of the six fields by ref under its own name as key.
 */
using UnityEngine;

public class TutorialShowData : IDataSerializable
{
	[DataSerializable]
	public Vector3 localPosition;

	[DataSerializable]
	public Quaternion localRotation;

	[DataSerializable]
	public Vector3 localScale;

	[DataSerializable]
	public float radius;

	[DataSerializable]
	public Vector3 center;

	[DataSerializable]
	public int type;

	public void Serialize(DataSerializer dataSerializer)
	{
		dataSerializer.Serialize("localPosition", ref localPosition);
		dataSerializer.Serialize("localRotation", ref localRotation);
		dataSerializer.Serialize("localScale", ref localScale);
		dataSerializer.Serialize("radius", ref radius);
		dataSerializer.Serialize("center", ref center);
		dataSerializer.Serialize("type", ref type);
	}
}
