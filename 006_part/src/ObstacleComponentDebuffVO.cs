/*
 * Keeps the tuning values for a debuff that an obstacle applies: its lifetime, the rates at which
 * it rises and falls, a min/max range with a current value, a type, another id, a search distance
 * and a list of ids. Serialize passes each field to a DataSerializer by key. SetData turns this
 * instance into a copy of another and builds a fresh id array for it.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleComponentDebuffVO :IDataSerializable{
    /// <summary>
    /// 控制时间
    /// </summary>
    [DataSerializable]
    public float debuffLifeTime = 2;

    /// <summary>
    /// 控制增加速度
    /// </summary>
    [DataSerializable]
    public float debuffAddSpeed = 1;

    /// <summary>
    /// 控制时间结束，减去的速度
    /// </summary>
    [DataSerializable]
    public float debuffRemoveSpeed = 1;

    /// <summary>
    /// debuff 最小值
    /// </summary>
    [DataSerializable]
    public float debuffMin = 0;

    /// <summary>
    /// debuff  最大值
    /// </summary>
    [DataSerializable]
    public float debuffMax = 100;

    /// <summary>
    /// debuff 当前值
    /// </summary>
    [DataSerializable]
    public float debuffCurr = 50;

    /// <summary>
    /// debuff 类型
    /// </summary>
    [DataSerializable]
    public ObstacleDebuffType debuffType = ObstacleDebuffType.NPC;

    /// <summary>
    /// 控制的类型
    /// </summary>
    [DataSerializable]
    public int debuffOtherId = 1;

    /// <summary>
    ///  检索距离
    /// </summary>
    [DataSerializable]
    public int debuffOtherRemoveDistance = 48;

    /// <summary>
    ///  障碍对角色的控制id
    /// </summary>
    [DataSerializable]
    public int[] debuffSeflLiveIdList = new int[0];


    public void Serialize(DataSerializer dataSerializer)
    {
        dataSerializer.Serialize("debuffLifeTime",ref debuffLifeTime);
        dataSerializer.Serialize("debuffAddSpeed",ref debuffAddSpeed);
        dataSerializer.Serialize("debuffRemoveSpeed",ref debuffRemoveSpeed);
        dataSerializer.Serialize("debuffMin",ref debuffMin);
        dataSerializer.Serialize("debuffMax",ref debuffMax);
        dataSerializer.Serialize("debuffCurr",ref debuffCurr);
        // The enum is passed with an explicit type argument, so the serializer handles
        // ObstacleDebuffType through the generic form of Serialize.
        dataSerializer.Serialize<ObstacleDebuffType>("debuffType", ref debuffType);
        dataSerializer.Serialize("debuffOtherId", ref debuffOtherId);
        dataSerializer.Serialize("debuffOtherRemoveDistance", ref debuffOtherRemoveDistance);
        dataSerializer.Serialize("debuffSeflLiveIdList", ref debuffSeflLiveIdList);
    }

    /// <summary>
    /// Scalar and enum fields are copied by plain assignment, and only the id array needs the
    /// separate copy below.
    /// </summary>
    public void SetData(ObstacleComponentDebuffVO other)
    {
        this.debuffLifeTime = other.debuffLifeTime;
        this.debuffAddSpeed = other.debuffAddSpeed;
        this.debuffRemoveSpeed = other.debuffRemoveSpeed;
        this.debuffMin = other.debuffMin;
        this.debuffMax = other.debuffMax;
        this.debuffCurr = other.debuffCurr;
        this.debuffType = other.debuffType;
        this.debuffOtherId = other.debuffOtherId;
        this.debuffOtherRemoveDistance = other.debuffOtherRemoveDistance;
        // A new array of the other's length is allocated instead of sharing the reference, so a
        // later edit to either id list leaves the other alone. For example, the other's [3, 7]
        // becomes this object's own [3, 7]. A null list on the other instance throws here when its
        // Length is read.
        this.debuffSeflLiveIdList = new int[other.debuffSeflLiveIdList.Length];
        for (int i = 0; i < debuffSeflLiveIdList.Length; i++)
        {
            debuffSeflLiveIdList[i] = other.debuffSeflLiveIdList[i];
        }
    }
}
