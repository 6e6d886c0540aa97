/*
 * Places one prop spawn using a local position, rotation and scale, a spawn id and duration, a
 * collider radius, a show rate and a visibility flag, and passes each of them to a DataSerializer
 * by key.
 */
using UnityEngine;

public class PropSpawnInfoData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public float duration;
    /// <summary>
    /// colliderRadius and showRate start at 1 and isShow starts as true, so an instance that is
    /// built without loaded data still has a nonzero radius and its flag set.
    /// </summary>
    [DataSerializable]
    public float colliderRadius = 1;
    [DataSerializable]
    public float showRate = 1;
    [DataSerializable]
    public bool isShow = true;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition",ref localPosition);
        dataSerializer.Serialize("localRotation",ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("duration", ref duration);
        dataSerializer.Serialize("colliderRadius", ref colliderRadius);
        dataSerializer.Serialize("showRate", ref showRate);
        dataSerializer.Serialize("isShow", ref isShow);
    }
}
