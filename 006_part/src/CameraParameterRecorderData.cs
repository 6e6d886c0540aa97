/*
 * Holds one saved set of camera parameters. These are a name, a transform, follow distance, height
 * and shift angle with their damping values, several flags, a collider, field of view and far clip
 * plane, a target position and rotation with damping, and a player rotation. It has no base class,
 * unlike the enemy classes. Serialize itself therefore passes all thirty fields to the
 * DataSerializer by ref, each keyed by its field name, in declaration order.
 */
using UnityEngine;

public class CameraParameterRecorderData : IDataSerializable
{
    [DataSerializable]
    public string name;

    [DataSerializable]
    public Vector3 localPosition;

    [DataSerializable]
    public Quaternion localRotation;

    [DataSerializable]
    public Vector3 localScale;


    [DataSerializable]
    public int type;

    [DataSerializable]
    public float distance;

    [DataSerializable]
    public float height;

    [DataSerializable]
    public float shiftAngle;


    [DataSerializable]
    public float distanceDamping;

    [DataSerializable]
    public float heightDamping;

    [DataSerializable]
    public float shiftDamping;

    [DataSerializable]
    public bool isFollowTarget;

    [DataSerializable]
    public bool isLerpDamping;

    [DataSerializable]
    public float lerpDamping;

    [DataSerializable]
    public bool isAutoReset;

    [DataSerializable]
    public float duration;

    [DataSerializable]
    public bool isAutoRotate;


    [DataSerializable]
    public bool restorePreParam;

    [DataSerializable]
    public Vector3 colliderCenter;

    [DataSerializable]
    public float colliderRadius;


    [DataSerializable]
    public float fileOfView;

    [DataSerializable]
    public float farClipPlane;

    [DataSerializable]
    public Vector3 targetPos;

    [DataSerializable]
    public Vector3 targetRot;

    [DataSerializable]
    public float targetPosDamping;

    [DataSerializable]
    public float targetRotDamping;

    [DataSerializable]
    public float fieldOfViewDamping;

    [DataSerializable]
    public float farDamping;

    [DataSerializable]
    public bool restoreDemping;


    [DataSerializable]
    public Vector3 playerRot;

    #region IDataSerializable members

    public void Serialize(DataSerializer dataSerializer)
    {
        // name is the only reference-type field; every other field is an int, float, bool, Vector3
        // or Quaternion.
        dataSerializer.Serialize("name", ref name);

        dataSerializer.Serialize("localPosition", ref localPosition);

        dataSerializer.Serialize("localRotation", ref localRotation);

        dataSerializer.Serialize("localScale", ref localScale);

        dataSerializer.Serialize("type", ref type);

        dataSerializer.Serialize("distance", ref distance);

        dataSerializer.Serialize("height", ref height);

        dataSerializer.Serialize("shiftAngle", ref shiftAngle);

        dataSerializer.Serialize("distanceDamping", ref distanceDamping);

        dataSerializer.Serialize("heightDamping", ref heightDamping);

        dataSerializer.Serialize("shiftDamping", ref shiftDamping);

        dataSerializer.Serialize("isFollowTarget", ref isFollowTarget);

        dataSerializer.Serialize("isLerpDamping", ref isLerpDamping);

        dataSerializer.Serialize("lerpDamping", ref lerpDamping);

        dataSerializer.Serialize("isAutoReset", ref isAutoReset);

        dataSerializer.Serialize("duration", ref duration);

        dataSerializer.Serialize("isAutoRotate", ref isAutoRotate);

        dataSerializer.Serialize("restorePreParam", ref restorePreParam);

        dataSerializer.Serialize("colliderCenter", ref colliderCenter);

        dataSerializer.Serialize("colliderRadius", ref colliderRadius);

        // Keys copy the field spellings exactly, including fileOfView and restoreDemping. Changing
        // a key string changes the name the value is stored under, and values saved under the old
        // key will no longer match.
        dataSerializer.Serialize("fileOfView", ref fileOfView);

        dataSerializer.Serialize("farClipPlane", ref farClipPlane);

        // The target values, from targetPos through restoreDemping, are handed over as one run
        // after the clip plane values.
        dataSerializer.Serialize("targetPos", ref targetPos);

        dataSerializer.Serialize("targetRot", ref targetRot);

        dataSerializer.Serialize("targetPosDamping", ref targetPosDamping);

        dataSerializer.Serialize("targetRotDamping", ref targetRotDamping);

        dataSerializer.Serialize("fieldOfViewDamping", ref fieldOfViewDamping);

        dataSerializer.Serialize("farDamping", ref farDamping);

        dataSerializer.Serialize("restoreDemping", ref restoreDemping);

        // playerRot and targetRot are stored as Vector3 values, while localRotation is a
        // Quaternion, so the two kinds of rotation here have different types.
        dataSerializer.Serialize("playerRot", ref playerRot);

    }
    #endregion
}
