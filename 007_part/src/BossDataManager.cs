/*
 * Holds boss configuration arrays filled in the inspector and exposes the component as a
 * scene-wide singleton, together with the serializable data classes those arrays use. Instance
 * returns the component registered in Awake; if accessed before that, it looks up
 * "Managers/BossDataManager" in the hierarchy, and it stays null if that object or component is
 * absent. A list of int arrays records scene and map id pairs, and CheckBossUsed reports whether a
 * pair is present. BossWeakPoint forwards any hit to its host BossController with boosted damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BossDataManager : MonoBehaviour
{
    public EnemyAttributeBase[] enemyHP;
    public BossThrowData[] throwData;
    public BossCallData[] callData;
    public CommonBossThrowData[] commonThrowData;

    public BossAttackDataList[] attackDataList;
    public BossAttackDataList[] angryDataList;
    public CommonBossThrowList[] commonAttackList;
    

    private static BossDataManager instance;
    /// <summary>
    /// Each entry must hold at least two elements, scene id at index 0 and map id at index 1,
    /// because CheckBossUsed reads both and a shorter array throws.
    /// </summary>
    private List<int[]> bossUsed = new List<int[]>();

    void Awake()
    {
        // Assigning here overwrites any instance cached earlier by the Find lookup, so the
        // component that awakens last is the one returned.
        BossDataManager.instance = this;
    }

    public static BossDataManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject instanceObj = GameObject.Find("Managers/BossDataManager");
                if (null != instanceObj)
                {
                    BossDataManager.instance = instanceObj.GetComponent<BossDataManager>();
                }
            }
            return instance;
        }
    }

    private bool isBossAppear = false;

    public bool IsBossAppear
    {
        get
        {
            return isBossAppear;
        }
        set
        {
            isBossAppear = value;
        }
    }

    public void AddBossUsed(int[] data)
    {
        bossUsed.Add(data);
    }

    public void RemoveBossUsed(int[] data)
    {
        // List.Remove compares arrays by reference, so only the same array instance passed to
        // AddBossUsed is removed; a new array with equal contents is not, and with duplicates only
        // the first occurrence goes.
        bossUsed.Remove(data);
    }

    public bool CheckBossUsed(int senceId, int mapId)
    {
        // A linear scan that returns on the first entry matching both ids, e.g. a stored {2, 5}
        // matches CheckBossUsed(2, 5) but not CheckBossUsed(2, 6).
        for(int i = 0; i < bossUsed.Count; i++)
        {
            if(bossUsed[i][0] == senceId && bossUsed[i][1] == mapId)
            {
                return true;
            }
        }
        return false;
    }
}

[Serializable]
public class BossCallInterval
{
    public int id;
    public float interval;
}

[Serializable]
public class BossAttackData
{
    public enum AttackType { 召唤小怪, 抛出小怪, 休息 };
    public AttackType attackType;
    public float interval;
    public float subInterval;
    public int[] ids;
    public BossCallInterval[] callIds;
}

[Serializable]
public class BossAttackDataList
{
    public BossAttackData[] attackData;
}

/// <summary>
/// 每轮小怪抛出关卡天数据
/// </summary>
public class BossThrowData : MonoBehaviour
{
    public int leftProbability; //向左随机概率
    public BossThrowTrackData[] trackData;
}

/// <summary>
/// 每个轨道的抛出天数据
/// </summary>
[Serializable]
public class BossThrowTrackData
{
    public EnemyControl.TrackType trackType; //轨道类型
    public int[] enemyId;                    //怪物ID
    public float distance;                   //生成距离
    public float startSpeed;                 //开始抛出速度
    public float runSpeed;                   //跑动速度
    public float duration;                   //到达终点时间
}

/// <summary>
/// 每轮召唤小怪关卡天数据
/// </summary>
public class BossCallData : MonoBehaviour
{
    public EnemyControl.TrackType trackType;
    public EnemyControl.EnemyDirType dirType;
    public int[] curveId;             //曲线Id
    public int[] enemyId;             //怪物ID
    public float distance;            //生成距离
    [UniName("偏移", false)]
    public float shift;               //海浪偏移
    [UniName("高度", false)]
    public float height;              //生成高度
    [UniName("距离差", false)]
    public float dis_offset;          //车道2与车道1距离差
    public float enterSpeed;          //进场速度
    public float runSpeed;            //跑动速度
}

public class BossWeakPoint : EnemyBase
{
    private BossController controller;

    public void SetHost(BossController ctrl)
    {
        controller = ctrl;
    }

    /// <summary>
    /// A weak point takes no damage itself; with no host set through SetHost the hit is ignored.
    /// </summary>
    public override void OnHurt(int damage, UnityEngine.Vector3 hurtDir)
    {
        if (controller != null)
        {
            // Damage is scaled by 1.5 and truncated toward zero by the int cast, so 7 becomes 10
            // (10.5 cut down) and 1 stays 1.
            controller.OnRealHurt((int)(damage * 1.5), hurtDir, true);
        }
    }
}

/// <summary>
/// 普通小怪抛出部分
/// </summary>
[Serializable]
public partial class CommonBossThrowList
{
    public CommonBossThrowData[] commonThrowData;
}

/// <summary>
/// 大怪通关前小怪丢出数据
/// </summary>
[Serializable]
public partial class CommonBossThrowData
{
    public CommonBossThrowStandData trackType1;
    public CommonBossThrowStandData trackType2;
}

/// <summary>
/// 小怪站位数据
/// </summary>
[Serializable]
public class CommonBossThrowStandData
{
    public EnemyControl.TrackType trackType; //轨道类型
    public int[] enemyId;                    //怪物ID
    public float distance;                   //生成距离
    public float runSpeed;                   //速度
    public float standDuration;              //站立时间
}
