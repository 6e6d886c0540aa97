/*
 * Converts level-editor objects to and from serializable data records. There is one pair of static
 * methods per kind of object. Each Trans...Data method reads a live object, often including its
 * Transform or colliders, and fills a record. The matching Trans... method writes a record back
 * onto an object. Enum fields are stored as ints and cast back on load. Some nested parts are
 * rebuilt as new objects, while others are assigned directly. The enemy subclasses copy their
 * shared fields through two private helpers before copying their own, and several load methods add
 * child GameObjects, colliders or components as they go.
 */
using System;
using UnityEngine;

/// <summary>
/// 障碍物组件可反序列化数据转换工具
/// </summary>
public class ObstacleGroupTransition
{
    /// <summary>
    /// Copies an obstacle component's settings into its serializable record, field by field. The
    /// record must already hold non-null obstacleCurved, obstacleDebuff, multiAnimDef and
    /// multiAnimTriggerData, because SetData is called on those instances in place.
    /// info.moreDataList and info.multiAnimList must also be non-null, since their Length is read
    /// without a check.
    /// </summary>
    public static void TransObstacleComponentFiledInfoData(ObstacleComponentFieldInfoData data, ObstacleComponentFieldInfo info)
    {
        data.isSpawned = info.isSpawned;
        data.isHide = info.isHide;
        data.containerId = info.containerId;
        data.obstacleID = info.obstacleID;
        data.moveSpeed = info.moveSpeed;
        data.activeDistance = info.activeDistance;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.colliderRadius = info.colliderRadius;
        data.colliderCenter = info.colliderCenter;
        data.colliderSize = info.colliderSize;
        // Enums are stored as their int values and the load method casts them back. Renumbering
        // the members of ActiveType, or of any other enum saved this way, therefore changes the
        // meaning of records that were already saved.
        data.activeType = (int)info.activeType;
        // When the component has no trigger target, data.triggerTargetInfo is left untouched. A
        // record reused from an earlier save keeps its old value rather than becoming null.
        if (info.triggerTargetInfo != null)
        {
            // A new TriggerTargetData is built and filled from the five transform and box values,
            // so the record does not hold the component's own TriggerTargetInfo object.
            data.triggerTargetInfo = new TriggerTargetData();
            data.triggerTargetInfo.localPosition = info.triggerTargetInfo.localPosition;
            data.triggerTargetInfo.localRotation = info.triggerTargetInfo.localRotation;
            data.triggerTargetInfo.localScale = info.triggerTargetInfo.localScale;
            data.triggerTargetInfo.center = info.triggerTargetInfo.center;
            data.triggerTargetInfo.size = info.triggerTargetInfo.size;
        }

        // The movement space is another enum stored as an int. It is cast back to MoveSpaceType
        // when the record is loaded.
        data.spaceType = (int)info.spaceType;
        data.moveStart = info.moveStart;
        data.moveEnd = info.moveEnd;
        data.PointB = info.PointB;
        data.rotationSmooth = info.rotationSmooth;
        data.isLoop = info.isLoop;
        data.AutoClose = info.AutoClose;
        // The spline and broken-line fields are assigned directly rather than rebuilt element by
        // element, unlike the event array below. If their types are reference types, the record
        // and the component then point to the same instance.
        data.splineNodePos = info.splineNodePos;
        data.splineNodeRot = info.splineNodeRot;
        data.openType = info.openType;
        data.brokenLinePos = info.brokenLinePos;
        // Each event is copied into a new BrokenLineAnimEventData, with its type enum stored as an
        // int. A null source array leaves the record's array as it was. For example, three source
        // events produce a three-element array filled at indices 0 to 2.
        if (info.brokenLineAnimEvent != null)
        {
            data.brokenLineAnimEvent = new BrokenLineAnimEventData[info.brokenLineAnimEvent.Length];
            for (int i = 0; i < data.brokenLineAnimEvent.Length; i++)
            {
                data.brokenLineAnimEvent[i] = new BrokenLineAnimEventData();
                data.brokenLineAnimEvent[i].type = (int)info.brokenLineAnimEvent[i].type;
                data.brokenLineAnimEvent[i].animName = info.brokenLineAnimEvent[i].animName;
                data.brokenLineAnimEvent[i].animSpeed = info.brokenLineAnimEvent[i].animSpeed;
                data.brokenLineAnimEvent[i].loop = info.brokenLineAnimEvent[i].loop;
                data.brokenLineAnimEvent[i].moveSpeed = info.brokenLineAnimEvent[i].moveSpeed;
                data.brokenLineAnimEvent[i].isExpend = info.brokenLineAnimEvent[i].isExpend;
            }
        }
        // Only the local position, rotation and scale of the catch info are carried over. Nothing
        // is written when the component has none.
        if (info.catchObsInfo != null)
        {
            data.catchObsInfo = new CatchObstacleInfoData();
            data.catchObsInfo.localPosition = info.catchObsInfo.localPosition;
            data.catchObsInfo.localRotation = info.catchObsInfo.localRotation;
            data.catchObsInfo.localScale = info.catchObsInfo.localScale;
        }

        // spawnType and the values that follow are copied as they are, with no conversion.
        data.spawnType = info.spawnType;
        data.spawnID = info.spawnID;
        data.catchAnimID = info.catchAnimID;
        data.startSpeed = info.startSpeed;
        data.bounceTarget = info.bounceTarget;
        data.bounceStart = info.bounceStart;
        data.openMechanism1 = info.openMechanism1;
        data.openMechanism2 = info.openMechanism2;
        data.openMechanism3 = info.openMechanism3;
        data.openMechanism4 = info.openMechanism4;
        data.mechanismCount = info.mechanismCount;
        data.upSpeed = info.upSpeed;
        data.flySpeed = info.flySpeed;
        data.gravity = info.gravity;
        data.accTime = info.accTime;
        data.up = info.up;
        data.down = info.down;
        data.left = info.left;
        data.right = info.right;
        // aiType is stored as an int and is restored with a cast to AIType.
        data.aiType = (int)info.aiType;
        data.random = info.random;
        data.randomRate = info.randomRate;
        data.totemsAniID = info.totemsAniID;
        data.activeAnimDis = info.activeAnimDis;
        data.isFowardPlay = info.isFowardPlay;
        data.isActiveTargetEffect = info.isActiveTargetEffect;
        data.animType = (int)info.animType;
        // moreDataList is always replaced with a new array of the same length as the component's
        // list. Each entry is a new ObstacleMoreData filled by SetData from the matching source
        // entry. An empty source list gives an empty record array.
        data.moreDataList = new ObstacleMoreData[info.moreDataList.Length];
        for (int i = 0; i < info.moreDataList.Length; i++)
        {
            data.moreDataList[i] = new ObstacleMoreData();
            data.moreDataList[i].SetData(info.moreDataList[i]);
        }

        // These two nested objects are not recreated. SetData writes into whatever instances the
        // record already holds.
        data.obstacleCurved.SetData(info.obstacleCurved);
        data.obstacleDebuff.SetData(info.obstacleDebuff);
        // The idle and active clip descriptions are copied only when present. Each gets a new
        // ObstacleAnimClipData, and Unity's WrapMode is stored as its int value.
        if (info.animClip != null)
        {
            data.animClip = new ObstacleAnimClipData();
            data.animClip.name = info.animClip.name;
            data.animClip.speed = info.animClip.speed;
            data.animClip.wrapMode = (int)info.animClip.wrapMode;
        }

        if (info.activeAnimClip != null)
        {
            data.activeAnimClip = new ObstacleAnimClipData();
            data.activeAnimClip.name = info.activeAnimClip.name;
            data.activeAnimClip.speed = info.activeAnimClip.speed;
            data.activeAnimClip.wrapMode = (int)info.activeAnimClip.wrapMode;
        }

        // delayPlayTime is a plain copy between the two clip blocks and the multi-animation data.
        data.delayPlayTime = info.delayPlayTime;
        // Both multi-animation objects are filled in place through SetData. They must already
        // exist on the record.
        data.multiAnimDef.SetData(info.multiAnimDef);
        data.multiAnimTriggerData.SetData(info.multiAnimTriggerData);
        // The list is rebuilt the same way as moreDataList: a new array sized from the source,
        // with one new ObstacleMultiAnimData per entry filled through SetData.
        data.multiAnimList = new ObstacleMultiAnimData[info.multiAnimList.Length];
        for (int i = 0; i < info.multiAnimList.Length; i++)
        {
            data.multiAnimList[i] = new ObstacleMultiAnimData();
            data.multiAnimList[i].SetData(info.multiAnimList[i]);
        }

        data.idleAnimNames = info.idleAnimNames;
        data.minRandomTime = info.minRandomTime;
        data.maxRandomTime = info.maxRandomTime;
        // particleType is stored as an int and restored with a cast to ParticleType.
        data.particleType = (int)info.particleType;
        data.activeParticleDis = info.activeParticleDis;
        data.isRender = info.isRender;
        data.openDistanceMode = info.openDistanceMode;
        // The keyframe settings are copied into a new KeyframeAnimAttributeData only when the
        // component has them, with the animation type stored as an int.
        if (info.keyframeAttribute != null)
        {
            data.keyframeAttribute = new KeyframeAnimAttributeData();
            data.keyframeAttribute.keyframeAnimType = (int)info.keyframeAttribute.keyframeAnimType;
            data.keyframeAttribute.keyframe = info.keyframeAttribute.keyframe;
            data.keyframeAttribute.totalFrame = info.keyframeAttribute.totalFrame;
            data.keyframeAttribute.time = info.keyframeAttribute.time;
            data.keyframeAttribute.runAnimName = info.keyframeAttribute.runAnimName;
            data.keyframeAttribute.keyframeAnimName = info.keyframeAttribute.keyframeAnimName;
            data.keyframeAttribute.playerSpeed = info.keyframeAttribute.playerSpeed;
            data.keyframeAttribute.wayPointIndex = info.keyframeAttribute.wayPointIndex;
            data.keyframeAttribute.deltaDistance = info.keyframeAttribute.deltaDistance;
            data.keyframeAttribute.position = info.keyframeAttribute.position;
        }

        // cameraParameterRecorderData is assigned directly here. It does not go through
        // TransCameraParamRecordData, which handles CameraParameterRecorder objects in the scene.
        data.cameraParamType = (int)info.cameraParamType;
        data.cameraParameterRecorderData = info.cameraParameterRecorderData;
        data.skillProtected = info.skillProtected;
        data.HP = info.HP;
    }

    /// <summary>
    /// Reverse of the method above: writes a saved record back onto an obstacle component. Missing
    /// nested parts are treated differently than when saving. catchObsInfo, animClip,
    /// activeAnimClip and keyframeAttribute are always replaced by new objects, which keep their
    /// defaults when the record lacks them. A null brokenLineAnimEvent becomes an empty array. A
    /// null triggerTargetInfo leaves the component's current value in place.
    /// </summary>
    public static void TransObstacleComponentFiledInfo(ObstacleComponentFieldInfo info, ObstacleComponentFieldInfoData data)
    {
        info.isSpawned = data.isSpawned;
        info.isHide = data.isHide;
        info.containerId = data.containerId;
        info.obstacleID = data.obstacleID;
        info.moveSpeed = data.moveSpeed;
        info.activeDistance = data.activeDistance;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.colliderRadius = data.colliderRadius;
        info.colliderCenter = data.colliderCenter;
        info.colliderSize = data.colliderSize;
        // Casting the stored int back to ActiveType does not validate it. A number with no
        // matching member is kept as that raw value.
        info.activeType = (ActiveType)data.activeType;
        // This is the only optional part that is neither replaced nor reset when the record lacks
        // it.
        if (data.triggerTargetInfo != null)
        {
            info.triggerTargetInfo = new TriggerTargetInfo();
            info.triggerTargetInfo.localPosition = data.triggerTargetInfo.localPosition;
            info.triggerTargetInfo.localRotation = data.triggerTargetInfo.localRotation;
            info.triggerTargetInfo.localScale = data.triggerTargetInfo.localScale;
            info.triggerTargetInfo.center = data.triggerTargetInfo.center;
            info.triggerTargetInfo.size = data.triggerTargetInfo.size;
        }

        info.spaceType = (MoveSpaceType)data.spaceType;
        info.moveStart = data.moveStart;
        info.moveEnd = data.moveEnd;
        info.PointB = data.PointB;
        info.rotationSmooth = data.rotationSmooth;
        info.isLoop = data.isLoop;
        info.AutoClose = data.AutoClose;
        info.splineNodePos = data.splineNodePos;
        info.splineNodeRot = data.splineNodeRot;
        info.openType = data.openType;
        info.brokenLinePos = data.brokenLinePos;
        if (data.brokenLineAnimEvent != null)
        {
            // One new BrokenLineAnimEvent is made per saved entry, with each type int cast back to
            // BrokenLineType.
            info.brokenLineAnimEvent = new BrokenLineAnimEvent[data.brokenLineAnimEvent.Length];
            for (int i = 0; i < info.brokenLineAnimEvent.Length; i++)
            {
                info.brokenLineAnimEvent[i] = new BrokenLineAnimEvent();
                info.brokenLineAnimEvent[i].type = (BrokenLineType)data.brokenLineAnimEvent[i].type;
                info.brokenLineAnimEvent[i].animName = data.brokenLineAnimEvent[i].animName;
                info.brokenLineAnimEvent[i].animSpeed = data.brokenLineAnimEvent[i].animSpeed;
                info.brokenLineAnimEvent[i].loop = data.brokenLineAnimEvent[i].loop;
                info.brokenLineAnimEvent[i].moveSpeed = data.brokenLineAnimEvent[i].moveSpeed;
                info.brokenLineAnimEvent[i].isExpend = data.brokenLineAnimEvent[i].isExpend;
            }
        }
        else
        {
            // An empty array rather than null, so the component always ends up with an array of
            // zero or more events after a load.
            info.brokenLineAnimEvent = new BrokenLineAnimEvent[] { };
        }

        // Created before the null check, so the component always receives a fresh catch info
        // object. Its transform values stay at their defaults when the record carried none.
        info.catchObsInfo = new CatchObstacleInfo();
        if (data.catchObsInfo != null)
        {
            info.catchObsInfo.localPosition = data.catchObsInfo.localPosition;
            info.catchObsInfo.localRotation = data.catchObsInfo.localRotation;
            info.catchObsInfo.localScale = data.catchObsInfo.localScale;
        }

        info.spawnType = data.spawnType;
        info.spawnID = data.spawnID;
        info.catchAnimID = data.catchAnimID;
        info.startSpeed = data.startSpeed;
        info.bounceTarget = data.bounceTarget;
        info.bounceStart = data.bounceStart;
        info.openMechanism1 = data.openMechanism1;
        info.openMechanism2 = data.openMechanism2;
        info.openMechanism3 = data.openMechanism3;
        info.openMechanism4 = data.openMechanism4;
        info.mechanismCount = data.mechanismCount;
        info.upSpeed = data.upSpeed;
        info.flySpeed = data.flySpeed;
        info.gravity = data.gravity;
        info.accTime = data.accTime;
        info.up = data.up;
        info.down = data.down;
        info.left = data.left;
        info.right = data.right;
        // aiType is cast back from the int stored by the save method.
        info.aiType = (AIType)data.aiType;
        info.random = data.random;
        info.randomRate = data.randomRate;
        info.totemsAniID = data.totemsAniID;
        info.activeAnimDis = data.activeAnimDis;
        info.isFowardPlay = data.isFowardPlay;
        info.isActiveTargetEffect = data.isActiveTargetEffect;
        info.animType = (ObstacleAnimType)data.animType;
        // Unlike the optional parts, data.moreDataList must not be null, because its Length sizes
        // the new array directly. Each entry is a new ObstacleMoreData filled from the saved one.
        info.moreDataList = new ObstacleMoreData[data.moreDataList.Length];
        for (int i = 0; i < data.moreDataList.Length; i++)
        {
            info.moreDataList[i] = new ObstacleMoreData();
            info.moreDataList[i].SetData(data.moreDataList[i]);
        }

        // SetData writes into the component's existing instances. These fields must already be
        // non-null on info.
        info.obstacleCurved.SetData(data.obstacleCurved);
        info.obstacleDebuff.SetData(data.obstacleDebuff);
        // Both clips are recreated on every load. Their name, speed and wrapMode are set only when
        // the record contains that clip, and wrapMode is cast back to Unity's WrapMode.
        info.animClip = new ObstacleAnimClip();
        if (data.animClip != null)
        {
            info.animClip.name = data.animClip.name;
            info.animClip.speed = data.animClip.speed;
            info.animClip.wrapMode = (UnityEngine.WrapMode)data.animClip.wrapMode;
        }

        info.activeAnimClip = new ObstacleAnimClip();
        if (data.activeAnimClip != null)
        {
            info.activeAnimClip.name = data.activeAnimClip.name;
            info.activeAnimClip.speed = data.activeAnimClip.speed;
            info.activeAnimClip.wrapMode = (UnityEngine.WrapMode)data.activeAnimClip.wrapMode;
        }

        info.delayPlayTime = data.delayPlayTime;
        // The two multi-animation objects are filled in place, so they must exist on the
        // component. The list after them is rebuilt from the record and must be non-null there.
        info.multiAnimDef.SetData(data.multiAnimDef);
        info.multiAnimTriggerData.SetData(data.multiAnimTriggerData);
        info.multiAnimList = new ObstacleMultiAnimData[data.multiAnimList.Length];
        for (int i = 0; i < data.multiAnimList.Length; i++)
        {
            info.multiAnimList[i] = new ObstacleMultiAnimData();
            info.multiAnimList[i].SetData(data.multiAnimList[i]);
        }

        info.idleAnimNames = data.idleAnimNames;
        info.minRandomTime = data.minRandomTime;
        info.maxRandomTime = data.maxRandomTime;
        // particleType is cast back from its stored int.
        info.particleType = (ParticleType)data.particleType;
        info.activeParticleDis = data.activeParticleDis;
        info.isRender = data.isRender;
        info.openDistanceMode = data.openDistanceMode;
        // Recreated on every load, so any earlier keyframe settings on the component are discarded
        // even when the record has none.
        info.keyframeAttribute = new KeyframeAnimAttribute();
        if (data.keyframeAttribute != null)
        {
            info.keyframeAttribute.keyframeAnimType = (KeyframeAnimType)data.keyframeAttribute.keyframeAnimType;
            info.keyframeAttribute.keyframe = data.keyframeAttribute.keyframe;
            info.keyframeAttribute.totalFrame = data.keyframeAttribute.totalFrame;
            info.keyframeAttribute.time = data.keyframeAttribute.time;
            info.keyframeAttribute.runAnimName = data.keyframeAttribute.runAnimName;
            info.keyframeAttribute.keyframeAnimName = data.keyframeAttribute.keyframeAnimName;
            info.keyframeAttribute.playerSpeed = data.keyframeAttribute.playerSpeed;
            info.keyframeAttribute.wayPointIndex = data.keyframeAttribute.wayPointIndex;
            info.keyframeAttribute.deltaDistance = data.keyframeAttribute.deltaDistance;
            info.keyframeAttribute.position = data.keyframeAttribute.position;
        }

        // cameraParamType is cast back to CameraParamType. The recorder data that follows is
        // assigned directly.
        info.cameraParamType = (CameraParamType)data.cameraParamType;
        info.cameraParameterRecorderData = data.cameraParameterRecorderData;
        info.skillProtected = data.skillProtected;
        info.HP = data.HP;
    }

    /// <summary>
    /// Copies an obstacle container's id, placement, trigger box, activation settings and movement
    /// path into its record. The container type and activation type are stored as ints. It has only
    /// direct assignments and no null handling of its own.
    /// </summary>
    public static void TransObstacleContainerFieldInfoData(ObstacleContainerFieldInfoData data, ObstacleContainerFieldInfo info)
    {
        data.containerId = info.containerId;
        data.type = (int)info.type;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.openDistanceMode = info.openDistanceMode;
        data.center = info.center;
        data.size = info.size;
        data.activeType = (int)info.activeType;
        data.activeDistance = info.activeDistance;
        data.moveSpeed = info.moveSpeed;
        data.moveStart = info.moveStart;
        data.moveEnd = info.moveEnd;
        data.PointB = info.PointB;
        data.rotationSmooth = info.rotationSmooth;
        data.isLoop = info.isLoop;
        data.AutoClose = info.AutoClose;
        data.splineNodePos = info.splineNodePos;
        data.splineNodeRot = info.splineNodeRot;
    }

    /// <summary>
    /// Restores a container from its record, casting type and activeType back to their enums. Every
    /// field written by the save method is read back, in the same order.
    /// </summary>
    public static void TransObstacleContainerFieldInfo(ObstacleContainerFieldInfo info, ObstacleContainerFieldInfoData data)
    {
        info.containerId = data.containerId;
        info.type = (ObstacleContainerType)data.type;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.openDistanceMode = data.openDistanceMode;
        info.center = data.center;
        info.size = data.size;
        info.activeType = (ActiveType)data.activeType;
        info.activeDistance = data.activeDistance;
        info.moveSpeed = data.moveSpeed;
        info.moveStart = data.moveStart;
        info.moveEnd = data.moveEnd;
        info.PointB = data.PointB;
        info.rotationSmooth = data.rotationSmooth;
        info.isLoop = data.isLoop;
        info.AutoClose = data.AutoClose;
        info.splineNodePos = data.splineNodePos;
        info.splineNodeRot = data.splineNodeRot;
    }

    /// <summary>
    /// Copies a prop spawn point's transform values, spawn id, duration, collider radius, show rate
    /// and visibility flag. No enum conversion is involved.
    /// </summary>
    public static void TransPropSpawnInfoData(PropSpawnInfoData data, PropSpawnInfo info)
    {
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.spawnID = info.spawnID;
        data.duration = info.duration;
        data.colliderRadius = info.colliderRadius;
        data.showRate = info.showRate;
        data.isShow = info.isShow;
    }

    /// <summary>
    /// Mirror of TransPropSpawnInfoData. It writes the same eight fields back onto the spawn info.
    /// </summary>
    public static void TransPropSpawnInfo(PropSpawnInfo info, PropSpawnInfoData data)
    {
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.spawnID = data.spawnID;
        info.duration = data.duration;
        info.colliderRadius = data.colliderRadius;
        info.showRate = data.showRate;
        info.isShow = data.isShow;
    }

    /// <summary>
    /// Copies a buff prop's settings into its record, storing the buff type as an int alongside its
    /// transform values, timing and collider size.
    /// </summary>
    public static void TransBuffPropInfoData(BuffPropInfoData data, BuffPropInfo info)
    {
        data.type = (int)info.type;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;
        data.spawnID = info.spawnID;
        data.buffKeepDuration = info.buffKeepDuration;
        data.showRate = info.showRate;
        data.colliderSize = info.colliderSize;
        data.isShow = info.isShow;
    }

    /// <summary>
    /// Restores a buff prop, casting the stored int back to BuffPropType.
    /// </summary>
    public static void TransBuffPropInfo(BuffPropInfo info, BuffPropInfoData data)
    {
        info.type = (BuffPropType)data.type;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;
        info.spawnID = data.spawnID;
        info.buffKeepDuration = data.buffKeepDuration;
        info.showRate = data.showRate;
        info.colliderSize = data.colliderSize;
        info.isShow = data.isShow;
    }
    //道具编辑器
    public static void TransPickupGroupData(PickupSpawnGroupData data, PickupSpawnGroup info)
    {
        // Captures a pickup spawn group: the GameObject's name, its Transform's local position,
        // rotation and scale, and its spawn settings. Group type and spawn type are stored as
        // ints. The transform values are read from info.transform, not from fields of the
        // component.
        data.name = info.name;
        data.containerId = info.containerId;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.spawnGroupType = (int)info.spawnGroupType;
        data.position = info.position;
        data.spawnType = (int)info.spawnType;
        data.spawnID = info.spawnID;
        data.fruitRate = info.fruitRate;
        data.isAllFruit = info.isAllFruit;
        data.minFruitIndex = info.minFruitIndex;
        data.maxFruitIndex = info.maxFruitIndex;
        data.isTriggerCreate = info.isTriggerCreate;
        data.splinePointsPos = info.splinePointsPos;
    }

    /// <summary>
    /// Restores a pickup group from its record, including the GameObject's name and its local
    /// transform. isPlaying decides whether the spline helper component is attached afterwards.
    /// </summary>
    public static void TransPickupGroup(PickupSpawnGroup info, PickupSpawnGroupData data,bool isPlaying)
    {
        info.name = data.name;
        info.containerId = data.containerId;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        info.spawnGroupType = (SpawnGroupType)data.spawnGroupType;
        info.position = data.position;
        info.spawnType = (SpawnType)data.spawnType;
        info.spawnID = data.spawnID;
        info.fruitRate = data.fruitRate;
        info.isAllFruit = data.isAllFruit;
        info.minFruitIndex = data.minFruitIndex;
        info.maxFruitIndex = data.maxFruitIndex;
        info.isTriggerCreate = data.isTriggerCreate;
        info.splinePointsPos = data.splinePointsPos;

        // This runs only outside play mode and only when at least one spline point was loaded. A
        // component resolved by the type name SpawnCreater is added to the GameObject, and its
        // CreateSpawnCreater method is invoked through Unity's SendMessage. With null or zero
        // spline points nothing is added, and each call that passes the test adds another
        // component.
        if (!isPlaying && info.splinePointsPos != null && info.splinePointsPos.Length > 0)
        {
            info.gameObject.AddComponent(System.Type.GetType("SpawnCreater")).SendMessage("CreateSpawnCreater");
        }
    }
    //多功能触发盒编辑器
    public static void TransMultiFuncTriggerData(MultiFuncTrigger info, MultiFuncTriggerData data)
    {
        // Takes the component first and the record second, the reverse of the other save methods,
        // so callers pass (info, data) here. The trigger type is stored as an int and relationData
        // is assigned directly.
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.type = (int)info.type;
        data.relationData = info.relationData;
    }

    /// <summary>
    /// Restores a multi-function trigger's name, local transform, type and relation data. The type
    /// is cast to the nested MultiFuncTrigger.TriggerType.
    /// </summary>
    public static void TransMultiFuncTrigger(MultiFuncTrigger info, MultiFuncTriggerData data)
    {
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        info.type = (MultiFuncTrigger.TriggerType)data.type;
        info.relationData = data.relationData;
    }

    //相机参数记录器
    public static void TransCameraParamRecordData(CameraParameterRecorderData data, CameraParameterRecorder info)
    {
        // Copies every camera recorder setting one to one, including the name and local transform
        // read from the GameObject. The recorder type is stored as an int.
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.type = (int)info.type;
        data.distance = info.distance;
        data.height = info.height;
        data.shiftAngle = info.shiftAngle;
        data.distanceDamping = info.distanceDamping;
        data.heightDamping = info.heightDamping;
        data.shiftDamping = info.shiftDamping;
        data.isFollowTarget = info.isFollowTarget;
        data.lerpDamping = info.lerpDamping;
        data.isAutoRotate = info.isAutoRotate;
        data.restorePreParam = info.restorePreParam;
        data.fileOfView = info.fileOfView;
        data.farClipPlane = info.farClipPlane;
        data.targetPos = info.targetPos;
        data.targetRot = info.targetRot;
        data.targetPosDamping = info.targetPosDamping;
        data.targetRotDamping = info.targetRotDamping;
        data.fieldOfViewDamping = info.fieldOfViewDamping;
        data.farDamping = info.farDamping;
        data.restoreDemping = info.restoreDemping;
        data.playerRot = info.playerRot;
    }

    /// <summary>
    /// Restores a camera recorder, casting the stored type back to the nested
    /// CameraParameterRecorder.CameraRecorderType. Every other value is assigned as saved.
    /// </summary>
    public static void TransCameraParamRecord(CameraParameterRecorder info, CameraParameterRecorderData data)
    {
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        info.type = (CameraParameterRecorder.CameraRecorderType)data.type;
        info.distance = data.distance;
        info.height = data.height;
        info.shiftAngle = data.shiftAngle;
        info.distanceDamping = data.distanceDamping;
        info.heightDamping = data.heightDamping;
        info.shiftDamping = data.shiftDamping;
        info.isFollowTarget = data.isFollowTarget;
        info.lerpDamping = data.lerpDamping;
        info.isAutoRotate = data.isAutoRotate;
        info.restorePreParam = data.restorePreParam;
        info.fileOfView = data.fileOfView;
        info.farClipPlane = data.farClipPlane;
        info.targetPos = data.targetPos;
        info.targetRot = data.targetRot;
        info.targetPosDamping = data.targetPosDamping;
        info.targetRotDamping = data.targetRotDamping;
        info.fieldOfViewDamping = data.fieldOfViewDamping;
        info.farDamping = data.farDamping;
        info.restoreDemping = data.restoreDemping;
        info.playerRot = data.playerRot;
    }
    //敌人编辑器
    public static void TransEnemyControlData(EnemyControlData data, EnemyControl info)
    {
        // Saves an enemy whose offset lives on its first child Transform. It stores the root's
        // local position and rotation plus the child's position, rotation and scale; the root's
        // own scale is not stored. info.transform must have at least one child, because
        // GetChild(0) is read here.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.childLocalPos = info.transform.GetChild(0).localPosition;
        data.childLocalRot = info.transform.GetChild(0).localRotation;
        data.childLocalScale = info.transform.GetChild(0).localScale;
        data.containerID = info.containerId;
        data.enemyType = (int)info.enemyType;
        data.enemyId = info.enemyId;
        data.lifeTime = info.lifeTime;
        data.curveIds = info.curveIds;
        data.level = info.level;
        data.HP = info.HP;
        data.distance = info.distance;
        data.enterSpeed = info.enterSpeed;
        data.runSpeed = info.runSpeed;
        data.trackType = (int)info.trackType;
        data.height = info.height;
        data.trackLength = info.trackLength;
        data.shiftTarget = info.shiftTarget;
        // The entry and exit track points are flattened into plain fields. trackPointIn becomes
        // curIndex and deltaDistance, and trackPointOut becomes track2Index and
        // track2DeltaDistance. Both must be non-null.
        data.curIndex = info.trackPointIn.curIndex;
        data.deltaDistance = info.trackPointIn.deltaDistance;
        data.track2Length = info.track2Length;
        data.track2Index = info.trackPointOut.curIndex;
        data.track2DeltaDistance = info.trackPointOut.deltaDistance;
        data.shiftOffset = info.shiftOffset;
        data.distaceOffset = info.distaceOffset;
        // dirType and npcPassType are stored as ints, like enemyType and trackType above.
        data.dirType =(int)info.dirType;
        data.bossAttackRandom = info.bossAttackRandom;
        data.bossAngryRandom = info.bossAngryRandom;
        data.npcPassType = (int)info.npcPassType;
        data.bossReward = info.bossReward;
        data.lookPlayer = info.lookPlayer;
        data.keepDuration = info.keepDuration;
        data.keepDistance = info.keepDistance;
        data.keepSpeed = info.keepSpeed;
    }

    public static void TransEnemyControl(EnemyControl info, EnemyControlData data)
    {
        // Only the root's position and rotation are restored, matching what the save method
        // stored.
        info.transform.localPosition=data.localPosition;
        info.transform.localRotation = data.localRotation;
        // GetChild(0) below needs a child. If the enemy has none, a GameObject named Child is
        // created and parented under it. An existing first child is reused whatever its name.
        if (info.transform.childCount == 0) {
            Transform tran = new GameObject("Child").transform;
            tran.transform.parent=info.transform;
        }
        info.transform.GetChild(0).localPosition=data.childLocalPos;
        info.transform.GetChild(0).localRotation=data.childLocalRot;
        info.transform.GetChild(0).localScale=data.childLocalScale;
        info.containerId = data.containerID; 
        info.enemyType=(EnemyControl.EnemyType)data.enemyType;
        info.enemyId=data.enemyId;
        info.lifeTime = data.lifeTime;
        info.curveIds = data.curveIds;
        info.level = data.level;
        info.HP = data.HP;
        info.distance = data.distance;
        info.enterSpeed = data.enterSpeed;
        info.runSpeed = data.runSpeed;
        info.trackType = (EnemyControl.TrackType)data.trackType;
        info.height = data.height;
        info.trackLength = data.trackLength;
        info.shiftTarget = data.shiftTarget;
        info.track2Length = data.track2Length;
        // New TrackIndexAndOffset objects are built from the flattened fields, reversing the split
        // made when saving. Any previous track point objects are replaced.
        info.trackPointIn = new TrackIndexAndOffset();
        info.trackPointIn.curIndex = data.curIndex;
        info.trackPointIn.deltaDistance = data.deltaDistance;
        info.trackPointOut = new TrackIndexAndOffset();
        info.trackPointOut.curIndex = data.track2Index;
        info.trackPointOut.deltaDistance = data.track2DeltaDistance;
        info.shiftOffset = data.shiftOffset;
        info.distaceOffset = data.distaceOffset;
        info.dirType = (EnemyControl.EnemyDirType)data.dirType;
        info.bossAttackRandom = data.bossAttackRandom;
        info.bossAngryRandom = data.bossAngryRandom;
        // npcPassType is cast to Enemy.NPCPassType, while the other enemy enums come from
        // EnemyControl.
        info.npcPassType = (Enemy.NPCPassType)data.npcPassType;
        info.bossReward = data.bossReward;
        info.lookPlayer = data.lookPlayer;
        info.keepDuration = data.keepDuration;
        info.keepDistance = data.keepDistance;
        info.keepSpeed = data.keepSpeed;
    }

    //可编辑的基类
    static void TransBaseEnemyControlData(BaseEnemyControlData data, BaseEnemyControl info)
    {
        // Shared by the air, walker and boss save methods. It copies the Transform and the fields
        // common to every BaseEnemyControl. With no access modifier it is private to this class,
        // so it runs only through those wrappers.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.containerId = info.containerId;
        data.enemyId = info.enemyId;
        data.bornDelay = info.bornDelay;
        data.lifeTime = info.lifeTime;
        data.level = info.level;
        data.HP = info.HP;
    }

    static void TransBaseEnemyControl(BaseEnemyControl info, BaseEnemyControlData data)
    {
        // Shared by the air, walker and boss load methods. It restores the transform and the
        // common fields saved by TransBaseEnemyControlData.
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        // A scale of (0,0,0) read from a record is replaced by (1,1,1) instead of collapsing the
        // object. Unity's Vector3 equality is approximate, so scales within a tiny distance of
        // zero are reset as well.
        if(info.transform.localScale== Vector3.zero) info.transform.localScale = Vector3.one;
        info.containerId = data.containerId;
        info.enemyId = data.enemyId;
        info.bornDelay = data.bornDelay;
        info.lifeTime = data.lifeTime;
        info.level = data.level;
        info.HP = data.HP;
    }
    //空中敌人
    public static void TransAirEnemyControlData(AirEnemyControlData data, AirEnemyControl info)
    {
        // Fills the shared base fields first, then the air-specific ones. The cast in the next
        // statement makes activeDistance refer to the member visible on BaseEnemyControlData,
        // rather than any member of the same name declared on AirEnemyControlData.
        TransBaseEnemyControlData(data,info);
        ((BaseEnemyControlData)data).activeDistance = info.activeDistance;
        data.curveId = info.curveId;
        // The chase type is stored as an int. The three attack settings are flattened out of
        // attConfig, which must be non-null.
        data.chaseType = (int)info.chaseType;
        data.chaseSpeed = info.chaseSpeed;
        data.attackDelay = info.attConfig.attackDelay;
        data.attackCount = info.attConfig.attackCount;
        data.attackStep = info.attConfig.attackStep;
        // The marker positions come from direct children named AttackTarget and AttackControl.
        // Both children must exist, since localPosition is read from each lookup result.
        data.attackTargetPos = info.transform.FindChild("AttackTarget").localPosition;
        data.attackControlPos = info.transform.FindChild("AttackControl").localPosition;
        data.attackFlyTime = info.attackFlyTime;
        data.openHurtEffect = info.openHurtEffect;
        data.openHurtPause = info.openHurtPause;
        data.openDieEffect = info.openDieEffect;
        data.IsBeCrited = info.IsBeCrited;
        data.IsLookAtNothing = info.IsLookAtNothing;
        // The drop settings are flattened out of dropConfig, with the drop kind stored as an int.
        data.dropKind = (int)info.dropConfig.kind;
        data.dropId = info.dropConfig.id;
        data.dropRate = info.dropConfig.rate;
    }

    public static void TransAirEnemyControl(AirEnemyControl info, AirEnemyControlData data)
    {
        // Restores the shared base fields first. The next line writes activeDistance through the
        // same cast used when saving, so it reads back the base-typed member.
        TransBaseEnemyControl(info, data);
        info.activeDistance = ((BaseEnemyControlData)data).activeDistance;
        info.curveId = data.curveId;
        info.chaseType = (AirEnemyControl.ChaseType)data.chaseType;
        info.chaseSpeed = data.chaseSpeed;
        // The attack settings are written into the existing attConfig, which must already be
        // non-null on the component.
        info.attConfig.attackDelay = data.attackDelay;
        info.attConfig.attackCount = data.attackCount;
        info.attConfig.attackStep = data.attackStep;
        // The two markers are created only when the enemy has no children at all. If any child
        // already exists, the saved marker positions are not applied, and existing markers keep
        // their current positions.
        if (info.transform.childCount == 0)
        {
            Transform attTarget = new GameObject("AttackTarget").transform; //攻击目标定位 
            attTarget.transform.parent = info.transform;
            // Each marker gets a unit scale after parenting, and then its saved local position.
            attTarget.transform.localScale = Vector3.one;
            attTarget.localPosition = data.attackTargetPos;

            Transform atttControl = new GameObject("AttackControl").transform; //攻击轨迹定位
            atttControl.transform.parent = info.transform;
            atttControl.transform.localScale = Vector3.one;
            atttControl.localPosition = data.attackControlPos;
        }
        info.attackFlyTime = data.attackFlyTime;
        info.openHurtEffect = data.openHurtEffect;
        info.openHurtPause = data.openHurtPause;
        info.openDieEffect = data.openDieEffect;
        info.IsBeCrited = data.IsBeCrited;
        info.IsLookAtNothing = data.IsLookAtNothing;
        // The drop kind is cast to FlyToHero.Kind and written into the existing dropConfig
        // together with its id and rate.
        info.dropConfig.kind = (FlyToHero.Kind)data.dropKind;
        info.dropConfig.id = data.dropId;
        info.dropConfig.rate = data.dropRate;
    }
    //walker敌人
    public static void TransWalkerData(WalkerData data, WalkerControl info)
    {
        // Saves a walker enemy: first the shared base fields, then activeDistance through the
        // base-typed cast, then its own path data.
        TransBaseEnemyControlData(data,info);
        ((BaseEnemyControlData)data).activeDistance = info.activeDistance;
        // The destination marker is a direct child named Dest, which must exist. Its local
        // position, rotation and scale are all stored.
        Transform tran = info.transform.FindChild("Dest");
        data.childLocalPos = tran.localPosition;
        data.childLocalRot = tran.localRotation;
        data.childLocalScale = tran.localScale;
        data.curveId = info.curveId;
        // The record's speed field holds the component's moveTime, and the load method reads it
        // back into moveTime.
        data.speed = info.moveTime;
        data.stayTime = info.stayTime;
        data.moveType = (int)info.moveType;
        // Pivot positions are saved only when there are two or more pivots. With fewer,
        // curveChildsPos keeps whatever the record held. For example, three pivots give a
        // three-element array of local positions; rotation and scale are not stored.
        if(info.curvePivots!=null && info.curvePivots.Length >= 2)
        {
            data.curveChildsPos = new Vector3[info.curvePivots.Length];
            for (int i = 0; i < info.curvePivots.Length; i++)
            {
                data.curveChildsPos[i] = info.curvePivots[i].localPosition;
            }
        }
    }

    /// <summary>
    /// Restores a walker. Each call creates a new Dest child under the walker, so loading onto an
    /// object that already has one adds a second.
    /// </summary>
    public static void TransWalker(WalkerControl info, WalkerData data)
    {
        TransBaseEnemyControl(info, data);
        info.activeDistance = ((BaseEnemyControlData)data).activeDistance;
        Transform tran = new GameObject("Dest").transform;
        tran.parent = info.transform;
        tran.localPosition = data.childLocalPos;
        tran.localRotation = data.childLocalRot;
        tran.localScale = data.childLocalScale;
        info.curveId = data.curveId;
        info.moveTime = data.speed;
        info.stayTime = data.stayTime;
        // moveType is cast back to MoveType from its stored int.
        info.moveType = (MoveType)data.moveType;
        // Pivots are rebuilt only from two or more positions, matching the save rule. Each becomes
        // a new child named pivot_ plus its index, stored in curvePivots in order: three positions
        // give pivot_0, pivot_1 and pivot_2. Only local positions are set.
        if (data.curveChildsPos != null && data.curveChildsPos.Length >= 2)
        {
            info.curvePivots = new Transform[data.curveChildsPos.Length];
            for (int i = 0; i < data.curveChildsPos.Length;i++)
            {
                Transform pivot = new GameObject("pivot_" + i).transform;
                pivot.parent = info.transform;
                pivot.localPosition = data.curveChildsPos[i];
                info.curvePivots[i] = pivot;
            }
        }
    }
    //其他敌人
    public static void TransBossControlData(BossControlData data, BossControl info)
    {
        // A boss saves the shared base fields plus its three stage positions. activeDistance is
        // not written here, unlike the air and walker enemies.
        TransBaseEnemyControlData(data, info);
        data.StageAPos = info.StageAPos;
        data.StageBPos = info.StageBPos;
        data.StageCPos = info.StageCPos;
    }

    public static void TransBossControl(BossControl info, BossControlData data)
    {
        // Restores the shared base fields, including the zero-scale reset, then the three stage
        // positions.
        TransBaseEnemyControl(info, data);
        info.StageAPos = data.StageAPos;
        info.StageBPos = data.StageBPos;
        info.StageCPos = data.StageCPos;
    }
    //剧情触发器
    public static void TransStoryControlData(StoryControlData data, StoryControl info)
    {
        // Saves a story trigger's local transform and its trigger box. The box comes from the
        // object's BoxCollider, which must exist.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        BoxCollider box = info.GetComponent<BoxCollider>();
        data.center = box.center;
        data.size = box.size;
        data.storyID = info.storyID;
    }
    public static void TransStoryControl(StoryControl info, StoryControlData data)
    {
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        // Adds a new BoxCollider on every call and marks it as a trigger before applying the saved
        // center and size. Calling this again on the same object adds another collider.
        BoxCollider box  = info.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.center = data.center;
        box.size = data.size;
        info.storyID = data.storyID;
    }
    //引导
    public static void TransTutorialShowData(TutorialShowData data, TutorialShow info)
    {
        // Saves a tutorial point's local transform and its SphereCollider's radius and center,
        // which must exist. The gesture enum is stored in the record's type field as an int.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        SphereCollider box = info.GetComponent<SphereCollider>();
        data.radius = box.radius;
        data.center = box.center;
        data.type = (int)info.gesture;
    }
    public static void TransTutorialShow(TutorialShow info, TutorialShowData data)
    {
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        // Adds a new SphereCollider marked as a trigger on every call, then applies the saved
        // radius and center. The stored type is cast back to Gesture.
        SphereCollider box = info.gameObject.AddComponent<SphereCollider>();
        box.isTrigger = true;
        box.radius = data.radius;
        box.center = data.center;
        info.gesture = (Gesture)data.type;
    }
    //怪物容器
    public static void TransEnemyContainerData(EnemyContainerData data, EnemyContainer info)
    {
        // Copies an enemy container's local transform, id, activation and keep settings, related
        // obstacle group id and attack step data. All are assigned directly.
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;
        data.containerID = info.containerID;
        data.activeDistance = info.activeDistance;
        data.keepDistance = info.keepDistance;
        data.keepDuration = info.keepDuration;
        data.keepSpeed = info.keepSpeed;
        data.relativeObstacleGroupId = info.relativeObstacleGroupId;
        data.attackStepData = info.attackStepData;
    }
    public static void TransEnemyContainer(EnemyContainer info, EnemyContainerData data)
    {
        // Mirror of TransEnemyContainerData. attackStepData is assigned directly, as it was when
        // saving.
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;
        info.containerID = data.containerID;
        info.activeDistance = data.activeDistance;
        info.keepDistance = data.keepDistance;
        info.keepDuration = data.keepDuration;
        info.keepSpeed = data.keepSpeed;
        info.relativeObstacleGroupId = data.relativeObstacleGroupId;
        info.attackStepData = data.attackStepData;
    }
}
