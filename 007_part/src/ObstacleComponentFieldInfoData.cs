/*
 * Stores one obstacle's settings in the form the project's DataSerializer reads and writes: public
 * fields marked [DataSerializable] and a Serialize method that hands each one, by ref, to the
 * serializer under a key. Plain values, Unity vectors and quaternions, and arrays of them go
 * straight through. Nested records and arrays of records also pass
 * DefaultDataSerializableFactory<T>.Instance for their type. The fields and their starting values
 * match ObstacleComponentFieldInfo name for name, so the two classes can be converted field by
 * field.
 */
using System;
using UnityEngine;

/// <summary>
/// The saved form of ObstacleComponentFieldInfo, one record per obstacle of an ObstacleGroupData;
/// enums are kept as their numbers. obstacleCurved, obstacleDebuff, multiAnimDef and
/// multiAnimTriggerData always exist, since ObstacleGroupTransition copies into them.
/// </summary>
[Serializable]
public class ObstacleComponentFieldInfoData : IDataSerializable
{
    /// <summary>
    /// These pass marks are stored along with the settings, so a record written in the middle of a
    /// run keeps them.
    /// </summary>
    [DataSerializable]
    public bool isSpawned;
    [DataSerializable]
    public bool isHide;
    [DataSerializable]
    public int containerId;
    [DataSerializable]
    public int obstacleID;
    [DataSerializable]
    public float moveSpeed = 1f;
    [DataSerializable]
    public float activeDistance = 50f;
    [DataSerializable]
    public Vector3 localPosition;
    /// <summary>
    /// Starts at identity because an all-zero quaternion is not a valid rotation; localScale starts
    /// at one for the same kind of reason.
    /// </summary>
    [DataSerializable]
    public Quaternion localRotation = Quaternion.identity;
    [DataSerializable]
    public Vector3 localScale = Vector3.one;
    [DataSerializable]
    public float colliderRadius;
    [DataSerializable]
    public Vector3 colliderCenter;
    [DataSerializable]
    public Vector3 colliderSize;
    /// <summary>
    /// Holds an ActiveType value as its underlying number. A cast keeps that number, so reordering
    /// or inserting ActiveType members without fixed values would change which member a saved
    /// number reads back as. The same holds for spaceType, aiType, animType, particleType and
    /// cameraParamType.
    /// </summary>
    [DataSerializable]
    public int activeType;
    /// <summary>
    /// Some nested records use their Data form here: TriggerTargetData for TriggerTargetInfo, and
    /// likewise the broken-line events, catch info, animation clips and keyframe attribute.
    /// ObstacleMoreData, the curved, debuff and multi-animation types, and
    /// CameraParameterRecorderData are the same types in both classes.
    /// </summary>
    [DataSerializable]
    public TriggerTargetData triggerTargetInfo;
    [DataSerializable]
    public int spaceType;
    [DataSerializable]
    public Vector3 moveStart;
    [DataSerializable]
    public Vector3 moveEnd;
    [DataSerializable]
    public Vector3 PointB;
    [DataSerializable]
    public float rotationSmooth;
    [DataSerializable]
    public bool isLoop;
    [DataSerializable]
    public bool AutoClose;
    /// <summary>
    /// The position and rotation arrays start empty, not null, and Serialize passes them without a
    /// factory because their elements are Unity value types.
    /// </summary>
    [DataSerializable]
    public Vector3[] splineNodePos = new Vector3[0];
    [DataSerializable]
    public Quaternion[] splineNodeRot = new Quaternion[0];
    /// <summary>
    /// openType and spawnType are plain ints in both this record and ObstacleComponentFieldInfo, so
    /// no enum cast stands between them.
    /// </summary>
    [DataSerializable]
    public int openType;
    [DataSerializable]
    public Vector3[] brokenLinePos = new Vector3[0];
    [DataSerializable]
    public BrokenLineAnimEventData[] brokenLineAnimEvent = new BrokenLineAnimEventData[0];
    [DataSerializable]
    public CatchObstacleInfoData catchObsInfo;
    [DataSerializable]
    public int spawnType;
    [DataSerializable]
    public int spawnID;
    [DataSerializable]
    public int catchAnimID;
    [DataSerializable]
    public float startSpeed;
    [DataSerializable]
    public Vector3 bounceTarget;
    [DataSerializable]
    public Vector3 bounceStart;
    [DataSerializable]
    public Vector3 openMechanism1;
    [DataSerializable]
    public Vector3 openMechanism2;
    [DataSerializable]
    public Vector3 openMechanism3;
    [DataSerializable]
    public Vector3 openMechanism4;
    [DataSerializable]
    public int mechanismCount;
    [DataSerializable]
    public float upSpeed = 15.0f;
    [DataSerializable]
    public float flySpeed = 15.0f;
    [DataSerializable]
    public float gravity = 15.0f;
    [DataSerializable]
    public float accTime = 0.7f;
    [DataSerializable]
    public bool up;
    [DataSerializable]
    public bool down;
    [DataSerializable]
    public bool left;
    [DataSerializable]
    public bool right;
    [DataSerializable]
    public int aiType;
    [DataSerializable]
    public bool random;
    [DataSerializable]
    public float randomRate = 1f;
    [DataSerializable]
    public int totemsAniID;
    [DataSerializable]
    public float activeAnimDis;
    [DataSerializable]
    public bool isFowardPlay;
    [DataSerializable]
    public bool isActiveTargetEffect;
    [DataSerializable]
    public int animType;
    /// <summary>
    /// The arrays of records start empty, so a fresh record is written with zero elements rather
    /// than handing null to the serializer.
    /// </summary>
    [DataSerializable]
    public ObstacleMoreData[] moreDataList = new ObstacleMoreData[0];
    [DataSerializable]
    public ObstacleComponentCurvedVO obstacleCurved = new ObstacleComponentCurvedVO();
    [DataSerializable]
    public ObstacleComponentDebuffVO obstacleDebuff = new ObstacleComponentDebuffVO();
    [DataSerializable]
    public ObstacleAnimClipData animClip;
    [DataSerializable]
    public ObstacleAnimClipData activeAnimClip;
    [DataSerializable]
    public float delayPlayTime;
    [DataSerializable]
    public ObstacleMultiAnimData multiAnimDef = new ObstacleMultiAnimData();
    [DataSerializable]
    public ObstacleMultiAnimTriggerData multiAnimTriggerData = new ObstacleMultiAnimTriggerData();
    [DataSerializable]
    public ObstacleMultiAnimData[] multiAnimList = new ObstacleMultiAnimData[0];
    [DataSerializable]
    public string[] idleAnimNames = new string[0];
    [DataSerializable]
    public float minRandomTime;
    [DataSerializable]
    public float maxRandomTime;
    [DataSerializable]
    public int particleType;
    [DataSerializable]
    public float activeParticleDis;
    [DataSerializable]
    public bool isRender = true;
    [DataSerializable]
    public bool openDistanceMode;
    [DataSerializable]
    public KeyframeAnimAttributeData keyframeAttribute;
    [DataSerializable]
    public int cameraParamType;
    [DataSerializable]
    public CameraParameterRecorderData cameraParameterRecorderData;
    [DataSerializable]
    public bool skillProtected;
    [DataSerializable]
    public int HP;

    /// <summary>
    /// Walks every [DataSerializable] field in declaration order, one call each, with a key string
    /// equal to the field name. A field added to the class is not stored by this method until it
    /// gets its own call here. Changing a key string changes the key the value is stored under.
    /// </summary>
    public void Serialize(DataSerializer dataSerializer)
    {
        // Fields go by ref, so the serializer can both read the current value and assign a new one
        // into the field.
        dataSerializer.Serialize("isSpawned", ref isSpawned);
        dataSerializer.Serialize("isHide", ref isHide);
        dataSerializer.Serialize("containerId", ref containerId);
        dataSerializer.Serialize("obstacleID", ref obstacleID);
        dataSerializer.Serialize("moveSpeed", ref moveSpeed);
        dataSerializer.Serialize("activeDistance", ref activeDistance);
        dataSerializer.Serialize("localPosition", ref localPosition);
        dataSerializer.Serialize("localRotation", ref localRotation);
        dataSerializer.Serialize("localScale", ref localScale);
        dataSerializer.Serialize("colliderRadius", ref colliderRadius);
        dataSerializer.Serialize("colliderCenter", ref colliderCenter);
        dataSerializer.Serialize("colliderSize", ref colliderSize);
        // activeType is an int field in this record, so it takes the same call shape as
        // containerId and not a typed one.
        dataSerializer.Serialize("activeType", ref activeType);
        // Nested records pass DefaultDataSerializableFactory<T>.Instance with an explicit type
        // argument, and the factory's type is always the same as the field's record type.
        dataSerializer.Serialize<TriggerTargetData>("triggerTargetInfo", ref triggerTargetInfo, DefaultDataSerializableFactory<TriggerTargetData>.Instance);
        dataSerializer.Serialize("spaceType", ref spaceType);
        dataSerializer.Serialize("moveStart", ref moveStart);
        dataSerializer.Serialize("moveEnd", ref moveEnd);
        dataSerializer.Serialize("PointB", ref PointB);
        dataSerializer.Serialize("rotationSmooth", ref rotationSmooth);
        dataSerializer.Serialize("isLoop", ref isLoop);
        dataSerializer.Serialize("AutoClose", ref AutoClose);
        dataSerializer.Serialize("splineNodePos", ref splineNodePos);
        dataSerializer.Serialize("splineNodeRot", ref splineNodeRot);
        dataSerializer.Serialize("openType", ref openType);
        dataSerializer.Serialize("brokenLinePos", ref brokenLinePos);
        // Arrays of records use the same call shape as single records, with the element type as
        // the type argument; here BrokenLineAnimEventData is both the array's element type and the
        // factory's type.
        dataSerializer.Serialize<BrokenLineAnimEventData>("brokenLineAnimEvent", ref brokenLineAnimEvent, DefaultDataSerializableFactory<BrokenLineAnimEventData>.Instance);
        dataSerializer.Serialize<CatchObstacleInfoData>("catchObsInfo", ref catchObsInfo, DefaultDataSerializableFactory<CatchObstacleInfoData>.Instance);
        dataSerializer.Serialize("spawnType", ref spawnType);
        dataSerializer.Serialize("spawnID", ref spawnID);
        dataSerializer.Serialize("catchAnimID", ref catchAnimID);
        dataSerializer.Serialize("startSpeed", ref startSpeed);
        dataSerializer.Serialize("bounceTarget", ref bounceTarget);
        dataSerializer.Serialize("bounceStart", ref bounceStart);
        dataSerializer.Serialize("openMechanism1", ref openMechanism1);
        dataSerializer.Serialize("openMechanism2", ref openMechanism2);
        dataSerializer.Serialize("openMechanism3", ref openMechanism3);
        dataSerializer.Serialize("openMechanism4", ref openMechanism4);
        dataSerializer.Serialize("mechanismCount", ref mechanismCount);
        dataSerializer.Serialize("upSpeed", ref upSpeed);
        dataSerializer.Serialize("flySpeed", ref flySpeed);
        dataSerializer.Serialize("gravity", ref gravity);
        dataSerializer.Serialize("accTime", ref accTime);
        dataSerializer.Serialize("up", ref up);
        dataSerializer.Serialize("down", ref down);
        dataSerializer.Serialize("left", ref left);
        dataSerializer.Serialize("right", ref right);
        dataSerializer.Serialize("aiType", ref aiType);
        dataSerializer.Serialize("random", ref random);
        dataSerializer.Serialize("randomRate", ref randomRate);
        dataSerializer.Serialize("totemsAniID", ref totemsAniID);
        dataSerializer.Serialize("activeAnimDis", ref activeAnimDis);
        dataSerializer.Serialize("isFowardPlay", ref isFowardPlay);
        dataSerializer.Serialize("isActiveTargetEffect", ref isActiveTargetEffect);
        dataSerializer.Serialize("animType", ref animType);
        dataSerializer.Serialize<ObstacleMoreData>("moreDataList", ref moreDataList, DefaultDataSerializableFactory<ObstacleMoreData>.Instance);
        dataSerializer.Serialize<ObstacleComponentCurvedVO>("obstacleCurved", ref obstacleCurved, DefaultDataSerializableFactory<ObstacleComponentCurvedVO>.Instance);
        dataSerializer.Serialize<ObstacleComponentDebuffVO>("obstacleDebuff", ref obstacleDebuff, DefaultDataSerializableFactory<ObstacleComponentDebuffVO>.Instance);
        // animClip and activeAnimClip share ObstacleAnimClipData and its factory but are stored
        // under separate keys.
        dataSerializer.Serialize<ObstacleAnimClipData>("animClip", ref animClip, DefaultDataSerializableFactory<ObstacleAnimClipData>.Instance);
        dataSerializer.Serialize<ObstacleAnimClipData>("activeAnimClip", ref activeAnimClip, DefaultDataSerializableFactory<ObstacleAnimClipData>.Instance);
        dataSerializer.Serialize("delayPlayTime", ref delayPlayTime);
        // multiAnimDef is a single ObstacleMultiAnimData, while multiAnimList two lines below is
        // an array of the same type; both pass the same factory, and their keys keep them apart.
        dataSerializer.Serialize<ObstacleMultiAnimData>("multiAnimDef", ref multiAnimDef, DefaultDataSerializableFactory<ObstacleMultiAnimData>.Instance);
        dataSerializer.Serialize<ObstacleMultiAnimTriggerData>("multiAnimTriggerData", ref multiAnimTriggerData, DefaultDataSerializableFactory<ObstacleMultiAnimTriggerData>.Instance);
        dataSerializer.Serialize<ObstacleMultiAnimData>("multiAnimList", ref multiAnimList, DefaultDataSerializableFactory<ObstacleMultiAnimData>.Instance);
        // idleAnimNames is an array of strings, which goes through without a factory, like the
        // vector arrays.
        dataSerializer.Serialize("idleAnimNames", ref idleAnimNames);
        dataSerializer.Serialize("minRandomTime", ref minRandomTime);
        dataSerializer.Serialize("maxRandomTime", ref maxRandomTime);
        dataSerializer.Serialize("particleType", ref particleType);
        dataSerializer.Serialize("activeParticleDis", ref activeParticleDis);
        dataSerializer.Serialize("isRender", ref isRender);
        dataSerializer.Serialize("openDistanceMode", ref openDistanceMode);
        // keyframeAttribute uses KeyframeAnimAttributeData, the Data form of
        // ObstacleComponentFieldInfo's KeyframeAnimAttribute, whereas cameraParameterRecorderData
        // keeps one type in both classes.
        dataSerializer.Serialize<KeyframeAnimAttributeData>("keyframeAttribute", ref keyframeAttribute, DefaultDataSerializableFactory<KeyframeAnimAttributeData>.Instance);
        dataSerializer.Serialize("cameraParamType", ref cameraParamType);
        dataSerializer.Serialize<CameraParameterRecorderData>("cameraParameterRecorderData", ref cameraParameterRecorderData, DefaultDataSerializableFactory<CameraParameterRecorderData>.Instance);
        dataSerializer.Serialize("skillProtected", ref skillProtected);
        // HP is the last field and the last call, so a field added after it should get its call
        // after this one to keep the calls in field order.
        dataSerializer.Serialize("HP", ref HP);
    }
}
