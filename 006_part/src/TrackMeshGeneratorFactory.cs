/*
 * Maps TrackMeshGeneratorType values to new generator instances and back, so a serializer can
 * rebuild a generator from a stored integer; one shared instance is exposed through Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackMeshGeneratorFactory : IDataSerializableFactory
{
    public TrackMeshGeneratorFactory()
    {
    }

    private static TrackMeshGeneratorFactory factory = new TrackMeshGeneratorFactory();

    public static TrackMeshGeneratorFactory Instance
    {
        get { return factory; }
    }

    /// <summary>
    /// Returns a new object on every call; any unlisted type, None included, yields a base
    /// TrackMeshGenerator tagged None.
    /// </summary>
    public TrackMeshGenerator GetGenerator(TrackMeshGeneratorType type)
    {
        switch (type)
        {
            case TrackMeshGeneratorType.Default:
                return new TrackMeshGeneratorDefault();
            case TrackMeshGeneratorType.Empty:
                return new TrackMeshGeneratorEmpty();
            case TrackMeshGeneratorType.Water:
                return new TrackMeshGeneratorWater();
            default:
                return new TrackMeshGenerator(TrackMeshGeneratorType.None);
        }
    }

    public int GetSerializableType(IDataSerializable data)
    {
        // The cast throws if data is not a TrackMeshGenerator.
        return (int)((TrackMeshGenerator)data).type;
    }

    public IDataSerializable GetInstance(int type)
    {
        return GetGenerator((TrackMeshGeneratorType)type);
    }

    /// <summary>
    /// Display labels keyed by the integer type value, one for each of the four types.
    /// </summary>
    public Dictionary<int, string> GetTypes()
    {
        Dictionary<int, string> result = new Dictionary<int, string>();
        result[(int)TrackMeshGeneratorType.None] = "无";
        result[(int)TrackMeshGeneratorType.Default] = "默认";
        result[(int)TrackMeshGeneratorType.Water] = "水";
        result[(int)TrackMeshGeneratorType.Empty] = "空";
        return result;
    }
}
