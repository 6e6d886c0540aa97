/*
 * Copies level-build state in both directions between runtime objects and their serializable data
 * forms: BuildInfo and BuildInfoData, DeadTrigger and DeadTriggerData, and plain collider
 * GameObjects and BoxColliderData. The "Data" methods read a scene object into an existing data
 * instance. The "Info" methods write that data back and, for colliders, add a new BoxCollider.
 * Nested component and animation-clip info is copied only when the source has it.
 */
using UnityEngine;

public class BuildGroupTransition
{
    public static void TransBuildInfoData(BuildInfoData data, BuildInfo info)
    {
        data.buildName = info.buildName;
        data.localPosition = info.localPosition;
        data.localRotation = info.localRotation;
        data.localScale = info.localScale;

        // When the source has no component info, data.buildCompInfo is not assigned, so the data
        // object keeps whatever it already held there.
        if (info.buildCompInfo != null)
        {
            data.buildCompInfo = new BuildComponentInfoData();
            data.buildCompInfo.moveType = info.buildCompInfo.moveType;
            data.buildCompInfo.rotateType = info.buildCompInfo.rotateType;
            data.buildCompInfo.target = info.buildCompInfo.target;
            data.buildCompInfo.speed = info.buildCompInfo.speed;
            data.buildCompInfo.acceration = info.buildCompInfo.acceration;
            data.buildCompInfo.activeDis = info.buildCompInfo.activeDis;

            if (info.buildCompInfo.animClip != null)
            {
                data.buildCompInfo.animClip = new ObstacleAnimClipData();
                data.buildCompInfo.animClip.name = info.buildCompInfo.animClip.name;
                data.buildCompInfo.animClip.speed = info.buildCompInfo.animClip.speed;
                // The Unity WrapMode enum is stored as its int value and cast back to WrapMode
                // when loading.
                data.buildCompInfo.animClip.wrapMode = (int)info.buildCompInfo.animClip.wrapMode;
            }
        }
    }

    public static void TransBuildInfo(BuildInfo info, BuildInfoData data)
    {
        info.buildName = data.buildName;
        info.localPosition = data.localPosition;
        info.localRotation = data.localRotation;
        info.localScale = data.localScale;

        // A BuildComponentInfo is created even when the data has none, so after loading
        // info.buildCompInfo is not null and its fields keep their defaults.
        info.buildCompInfo = new BuildComponentInfo();
        if (data.buildCompInfo != null)
        {
            info.buildCompInfo.moveType = data.buildCompInfo.moveType;
            info.buildCompInfo.rotateType = data.buildCompInfo.rotateType;
            info.buildCompInfo.target = data.buildCompInfo.target;
            info.buildCompInfo.speed = data.buildCompInfo.speed;
            info.buildCompInfo.acceration = data.buildCompInfo.acceration;
            info.buildCompInfo.activeDis = data.buildCompInfo.activeDis;

            // Likewise animClip is always created inside this branch, and is left at its defaults
            // when the data has no clip.
            info.buildCompInfo.animClip = new ObstacleAnimClip();
            if (data.buildCompInfo.animClip != null)
            {
                info.buildCompInfo.animClip.name = data.buildCompInfo.animClip.name;
                info.buildCompInfo.animClip.speed = data.buildCompInfo.animClip.speed;
                info.buildCompInfo.animClip.wrapMode = (WrapMode)data.buildCompInfo.animClip.wrapMode;
            }
        }
    }

    public static void TransDeadTriggerData(DeadTriggerData data, DeadTrigger info)
    {
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;

        // GetComponent expects the trigger to already carry a BoxCollider; without one, box is
        // null and reading its center fails.
        BoxCollider box = info.GetComponent<BoxCollider>();
        data.colliderCenter = box.center;
        data.colliderSize = box.size;

        data.resurrectPosition = info.resurrectPosition;
    }

    public static void TransDeadTriggerInfo(DeadTrigger info, DeadTriggerData data)
    {
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        // AddComponent attaches a new collider on every call, so this expects an object built
        // fresh from data. It is placed on the "Obstacle" layer and made a trigger so bodies pass
        // through and raise trigger events.
        BoxCollider box = info.gameObject.AddComponent<BoxCollider>();
        box.gameObject.layer = LayerMask.NameToLayer("Obstacle");
        box.isTrigger = true;

        box.center = data.colliderCenter;
        box.size = data.colliderSize;

        info.resurrectPosition = data.resurrectPosition;
    }

    public static void TransBoxColliderData(BoxColliderData data, GameObject info)
    {
        data.name = info.name;
        data.localPosition = info.transform.localPosition;
        data.localRotation = info.transform.localRotation;
        data.localScale = info.transform.localScale;

        // The same BoxCollider is expected here as for dead triggers.
        BoxCollider box = info.GetComponent<BoxCollider>();
        data.colliderCenter = box.center;
        data.colliderSize = box.size;
    }

    public static void TransBoxColliderInfo(GameObject info, BoxColliderData data)
    {
        info.name = data.name;
        info.transform.localPosition = data.localPosition;
        info.transform.localRotation = data.localRotation;
        info.transform.localScale = data.localScale;

        // Unlike dead triggers, this collider stays solid (not a trigger) and goes on the "Ground"
        // layer.
        BoxCollider box = info.AddComponent<BoxCollider>();
        box.gameObject.layer = LayerMask.NameToLayer("Ground");
        box.center = data.colliderCenter;
        box.size = data.colliderSize;
    }
}
