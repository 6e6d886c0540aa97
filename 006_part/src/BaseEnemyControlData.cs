/*
 * Holds the placement and spawn fields shared by the enemy control-data classes that derive from
 * it. It does not implement IDataSerializable itself. Derived classes call BaseSerialize at the
 * start of their own Serialize to pass these ten fields by ref, each keyed by its field name, in
 * declaration order.
 */
using UnityEngine;

public class BaseEnemyControlData
{
    /// <summary>
    /// 位置
    /// </summary>
    [DataSerializable]
    public Vector3 localPosition;

    /// <summary>
    /// 旋转角度
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation;

    /// <summary>
    /// 缩放比例
    /// </summary>
    [DataSerializable]
    public Vector3 localScale;

    /// <summary>
    /// 容器 id
    /// </summary>
    [DataSerializable]
    public int containerId;

    /// <summary>
    /// 敌人 id
    /// </summary>
    [DataSerializable]
    public int enemyId;

    /// <summary>
    /// 出生延迟 时间
    /// </summary>
    [DataSerializable]
    public float bornDelay;

    /// <summary>
    /// 生命时间 时间
    /// </summary>
    [DataSerializable]
    public float lifeTime;

    /// <summary>
    /// 激活距离
    /// </summary>
    [DataSerializable]
    public float activeDistance;

    [DataSerializable]
    public int level;

    [DataSerializable]
    public int HP;

    /// <summary>
    /// The list below is written by hand, so a field added to this class is stored only if its call
    /// is added here as well.
    /// </summary>
    public void BaseSerialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("containerId", ref containerId);
        dataSerializer.Serialize("enemyId", ref enemyId);
        dataSerializer.Serialize("bornDelay", ref bornDelay);
        dataSerializer.Serialize("lifeTime", ref lifeTime);
        dataSerializer.Serialize("activeDistance", ref activeDistance);
        dataSerializer.Serialize("level", ref level);
        dataSerializer.Serialize("HP", ref HP);
    }
}
