/*
 * Holds one camera setup and copies it onto a CameraFollow and its child camera in a single
 * Deserialize call; most fields are assigned straight across, and the field initializers supply
 * the values the data leaves unset.
 */
using UnityEngine;

public class CameraAdjustData
{
    public int id;
    public int MaxFOV = 70;
    public float distance = 10f;
    public float height = 5f;
    public float shiftAngle = 0f;
    public float lookHeight = 0f;
    public float heightDamping = 2f;
    public float shiftDamping = 3f;
    public float distanceDamping = 10f;
    public bool isFollowTarget = true;
    public float lerpDamping = 1f;
    public bool isAutoRotate = true;
    public float[] targetPos;
    public float[] targetRot;
    public float targetLookHeight;
    public float fieldOfView;
    public float farClipPlane;

    public void Deserialize(CameraFollow cameraFollow)
    {
        cameraFollow.MaxFOV = MaxFOV;

        // The target position is applied only when exactly three components x, y, z are given;
        // otherwise the target keeps its current local position.
        if (targetPos != null && targetPos.Length == 3)
        {
            cameraFollow.target.localPosition = new Vector3(targetPos[0], targetPos[1], targetPos[2]);
        }

        // Rotation needs the four raw quaternion components in x, y, z, w order; any other length
        // leaves the rotation alone.
        if (targetRot != null && targetRot.Length == 4)
        {
            cameraFollow.target.localRotation = new Quaternion(targetRot[0], targetRot[1], targetRot[2], targetRot[3]);
        }

        cameraFollow.distance = distance;
        cameraFollow.height = height;
        cameraFollow.targetLookHeight = targetLookHeight;
        cameraFollow.shiftAngle = shiftAngle;
        cameraFollow.lookHeight = lookHeight;
        cameraFollow.heightDamping = heightDamping;
        cameraFollow.shiftDamping = shiftDamping;
        cameraFollow.distanceDamping = distanceDamping;
        cameraFollow.isFollowTarget = isFollowTarget;
        cameraFollow.lerpDamping = lerpDamping;
        cameraFollow.isAutoRotate = isAutoRotate;

        // Looks up the child named Main Camera under animTrans; a missing child or Camera
        // component throws here, after all the earlier values have already been applied.
        cameraFollow.animTrans.Find("Main Camera").GetComponent<Camera>().fieldOfView = fieldOfView;
        cameraFollow.animTrans.Find("Main Camera").GetComponent<Camera>().farClipPlane = farClipPlane;
    }
}
