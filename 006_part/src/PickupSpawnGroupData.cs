/*
 * Records a pickup spawn group: a name, a container id, a local position, rotation and scale, a
 * list of positions, a spawn type and id, fruit settings, a trigger flag and spline point
 * positions. Serialize passes all fifteen fields to a DataSerializer by key. Unlike the obstacle
 * classes, this class has no SetData for copying from another instance.
 */
using UnityEngine;

public class PickupSpawnGroupData : IDataSerializable
{
    [DataSerializable]
    public string name;
    [DataSerializable]
    public int containerId;
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Quaternion localRotation;
    [DataSerializable]
    public Vector3 localScale;
    [DataSerializable]
    public int spawnGroupType;
    [DataSerializable]
    public Vector3[] position;
    [DataSerializable]
    public int spawnType;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public float fruitRate;
    [DataSerializable]
    public bool isAllFruit;
    [DataSerializable]
    public int minFruitIndex;
    [DataSerializable]
    public int maxFruitIndex;
    [DataSerializable]
    public bool isTriggerCreate;

    [DataSerializable]
    public Vector3[] splinePointsPos;

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("name", ref name);
        dataSerializer.Serialize("containerId", ref containerId);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("spawnGroupType", ref spawnGroupType);
        // The position array is passed by ref, so the serializer can assign a whole new array to
        // the field and not only change its elements.
        dataSerializer.Serialize("position", ref position);
        dataSerializer.Serialize("spawnType", ref spawnType);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("fruitRate", ref fruitRate);
        dataSerializer.Serialize("isAllFruit", ref isAllFruit);
        dataSerializer.Serialize("minFruitIndex", ref minFruitIndex);
        dataSerializer.Serialize("maxFruitIndex", ref maxFruitIndex);
        dataSerializer.Serialize("isTriggerCreate", ref isTriggerCreate);
        // splinePointsPos is handled the same way as position, by ref, so its array reference can
        // be replaced as well.
        dataSerializer.Serialize("splinePointsPos", ref splinePointsPos);
    }
}
