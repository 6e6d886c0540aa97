/*
 * Configures one step of a chained obstacle animation: which clip to play and at what speed and
 * wrap mode, whether the object is shown by default and when active, and optional move and rotate
 * offsets with their durations. Only the data fields go through Serialize and SetData. The
 * GameObject and Animation references stay with each instance.
 */
using UnityEngine;
using System;

[Serializable]
public class ObstacleMultiAnimData : IDataSerializable
{
    /// <summary>
    /// 执行动画
    /// </summary>
    public GameObject animTarget;

    /// <summary>
    /// 动画组件
    /// </summary>
    public Animation anim;

    /// <summary>
    /// 执行动画目标位置
    /// </summary>
    [DataSerializable]
    public Vector3 animTargetPos;


    /// <summary>
    /// 是否进入激活状态
    /// </summary>
    [DataSerializable]
    public bool isActive = false;

    /// <summary>
    /// 下一个执行的时间
    /// </summary>
    [DataSerializable]
    public float nextTime = 0.2f;

    /// <summary>
    /// 默认显示
    /// </summary>
    [DataSerializable]
    public bool defShow = true;

    /// <summary>
    /// 激活显示
    /// </summary>
    [DataSerializable]
    public bool activeShow = true;
    /// <summary>
    /// 动画状态
    /// </summary>
    [DataSerializable]
    public string animName = "";

    /// <summary>
    /// 动画播放速度
    /// </summary>
	[DataSerializable()]
    public float speed = 1.0f;

    /// <summary>
    /// 播放方式
    /// </summary>
	[DataSerializable()]
    public WrapMode wrapMode = WrapMode.Once;

    /// <summary>
    /// 是否执行移动
    /// </summary>
    [DataSerializable]
    public bool isMove = false;

    /// <summary>
    /// 移动的偏移
    /// </summary>
    [DataSerializable]
    public Vector3 moveVec = Vector3.zero;

    /// <summary>
    /// 移动的时间
    /// </summary>
    [DataSerializable]
    public float moveTime = 0.8f;

    /// <summary>
    /// 是否执行旋转
    /// </summary>
    [DataSerializable]
    public bool isRot = false;

    /// <summary>
    /// 旋转偏移
    /// </summary>
    [DataSerializable]
    public Vector3 rotVec = Vector3.zero;

    /// <summary>
    /// 旋转时间
    /// </summary>
    [DataSerializable]
    public float rotTime = 0.8f;



    public void Serialize(DataSerializer dataSerializer)
    {
        // animTargetPos is saved even though animTarget itself is not, so the position goes
        // through serialization while the object reference does not.
        dataSerializer.Serialize("animTargetPos", ref animTargetPos);
        dataSerializer.Serialize("isActive", ref isActive);
        dataSerializer.Serialize("nextTime", ref nextTime);
        dataSerializer.Serialize("defShow", ref defShow);
        dataSerializer.Serialize("activeShow", ref activeShow);
        dataSerializer.Serialize("animName", ref animName);
        dataSerializer.Serialize("speed", ref speed);
        // WrapMode is a Unity enum, and it is passed with an explicit type argument in the same
        // way as the other enum fields in these classes.
        dataSerializer.Serialize<WrapMode>("wrapMode", ref wrapMode);
        dataSerializer.Serialize("isMove", ref isMove);
        dataSerializer.Serialize("moveVec", ref moveVec);
        dataSerializer.Serialize("moveTime", ref moveTime);
        dataSerializer.Serialize("isRot", ref isRot);
        dataSerializer.Serialize("rotVec", ref rotVec);
        dataSerializer.Serialize("rotTime", ref rotTime);
    }

    /// <summary>
    /// Every copied field is a value type or a string, so plain assignment leaves the two instances
    /// independent. For example, a later change to other.moveVec does not reach this one.
    /// animTarget and anim are left as they were.
    /// </summary>
    public void SetData(ObstacleMultiAnimData other)
    {
        this.animTargetPos = other.animTargetPos;
        this.isActive = other.isActive;
        this.nextTime = other.nextTime;
        this.defShow = other.defShow;
        this.activeShow = other.activeShow;
        // animName defaults to an empty string rather than null, so copying from an untouched
        // default instance does not leave it null.
        this.animName = other.animName;
        this.speed = other.speed;
        this.wrapMode = other.wrapMode;
        this.isMove = other.isMove;
        this.moveVec = other.moveVec;
        this.moveTime = other.moveTime;
        this.isRot = other.isRot;
        this.rotVec = other.rotVec;
        this.rotTime = other.rotTime;
    }
}
