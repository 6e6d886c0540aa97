/*
 * Serializable settings for a walker enemy: child transform, curve id, speed, stay time, move type
 * and curve child positions, on top of the base enemy data.
 */
using UnityEngine;

public class WalkerData : BaseEnemyControlData, IDataSerializable
{
	[DataSerializable]
	public Vector3 childLocalPos;

	[DataSerializable]
	public Quaternion childLocalRot;

	[DataSerializable]
	public Vector3 childLocalScale;

	[DataSerializable]
	public int curveId;

	[DataSerializable]
	public float speed;

	[DataSerializable]
	public float stayTime;

	[DataSerializable]
	public int moveType;

	[DataSerializable]
	public Vector3[] curveChildsPos;

	/// <summary>
	/// Writes the base fields first, then its own in declaration order. Because this class lists
	/// IDataSerializable itself, calls through that interface reach this method.
	/// </summary>
	public new void Serialize(DataSerializer dataSerializer)
	{
		base.BaseSerialize(dataSerializer);
		dataSerializer.Serialize("childLocalPos", ref childLocalPos);
		dataSerializer.Serialize("childLocalRot", ref childLocalRot);
		dataSerializer.Serialize("childLocalScale", ref childLocalScale);
		dataSerializer.Serialize("curveId", ref curveId);
		dataSerializer.Serialize("speed", ref speed);
		dataSerializer.Serialize("stayTime", ref stayTime);
		dataSerializer.Serialize("moveType", ref moveType);
		dataSerializer.Serialize("curveChildsPos", ref curveChildsPos);
	}
}
