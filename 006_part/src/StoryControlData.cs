/*
 * Save record for one story trigger: its local transform, trigger box centre and size, and story
 * id.
 */
using UnityEngine;

/// <summary>
/// 故事相关存档类
/// </summary>
public class StoryControlData : IDataSerializable
{
    [DataSerializable]
    public Vector3 localPosition = new Vector3();//相对位置
    /// <summary>
    /// new Quaternion() is all zeros, not the identity rotation, until a value is loaded or
    /// assigned.
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation = new Quaternion();//旋转
    [DataSerializable]
    public Vector3 localScale = new Vector3();//比例缩放
    [DataSerializable]
    public Vector3 center = new Vector3();//触发盒中心点
    [DataSerializable]
    public Vector3 size = new Vector3();//触发盒大小
    [DataSerializable]
    public int storyID = 0;//故事ID


    /// <summary>
    /// Reads or writes each field under a key equal to its field name.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("center", ref center);
        dataSerializer.Serialize("size", ref size);
        dataSerializer.Serialize("storyID", ref storyID);
    }
}
