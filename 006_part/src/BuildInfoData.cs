/*
 * Describes one block: its name, local position, rotation and scale, and a nested plugin
 * component. Rotation is held as a Vector3 here, not a Quaternion. Serialize passes the plain
 * fields by ref under their names and the nested BuildComponentInfoData through its default
 * factory.
 */
using System;
using UnityEngine;

/*
 * 积木的简单描述
 */

[Serializable]
public class BuildInfoData : IDataSerializable
{
    [DataSerializable]
    public string buildName;          //积木名字   
    [DataSerializable]
    public Vector3 localPosition;
    [DataSerializable]
    public Vector3 localRotation;
    [DataSerializable]
    public Vector3 localScale;

    [DataSerializable]
    public BuildComponentInfoData buildCompInfo;  //积木功能插件

    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("buildName", ref buildName);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize<BuildComponentInfoData>("buildCompInfo", ref buildCompInfo, DefaultDataSerializableFactory<BuildComponentInfoData>.Instance);
    }
}
