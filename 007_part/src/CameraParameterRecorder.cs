/*
 * SetCameraParam (run by the Player trigger or called directly) can first read the rig's current
 * state into m_previous. It then builds a Setup from the inspector fields and hands it to Apply.
 * Apply sets the follow values at once. It either puts the target pose and view on the spot, or
 * stores the setup in m_easing, which Update moves toward each frame until every value arrives.
 * RestoreCameraParam applies m_previous a single time. Both paths share m_easing, so a new Apply
 * replaces any easing still running. Update always uses this recorder's own dampings, even while
 * easing back to the earlier setup.
 */
using UnityEngine;

/// <summary>
/// A trigger on the road that gives the run's camera another setup when the player passes it:
/// the follow values at once, the camera target's place, the field of view and the far plane
/// eased in by their dampings (at once when a damping is 0). With restorePreParam the setup from
/// before is kept, and RestoreCameraParam brings it back, eased when restoreDemping is set.
/// </summary>
public class CameraParameterRecorder : MonoBehaviour
{
    public enum CameraRecorderType
    {
        适用于当前障碍方案,
        适用于所有障碍方案,
    }

    public CameraRecorderType type;

    public float distance = 10f;
    public float height = 5f;
    public float shiftAngle;
    public float distanceDamping = 10f;
    public float heightDamping = 2f;
    public float shiftDamping = 3f;
    public bool isFollowTarget = true;
    public float lerpDamping = 1f;
    public bool isAutoRotate = true;
    public bool restorePreParam = true;

    /// <summary>
    /// The field of view the camera goes to; the name stands as it is.
    /// </summary>
    public float fileOfView = 60f;
    public float farClipPlane = 1000f;
    public Vector3 targetPos;
    public Vector3 targetRot;
    public float targetPosDamping;
    public float targetRotDamping;
    public float fieldOfViewDamping;
    public float farDamping;
    public bool restoreDemping;
    public Vector3 playerRot;

    /// <summary>
    /// One whole camera state: the rig's follow values, the local pose of the camera target, and
    /// the view settings.
    /// </summary>
    private class Setup
    {
        public float distance, height, shiftAngle, distanceDamping, heightDamping, shiftDamping, lerpDamping;
        public bool isFollowTarget, isAutoRotate;
        public float fieldOfView, farClipPlane;
        public Vector3 targetPos;
        public Vector3 targetRot;
    }

    /// <summary>
    /// The state from before the last SetCameraParam, or null. It is cleared after one restore, so
    /// a second RestoreCameraParam does nothing.
    /// </summary>
    private Setup m_previous;
    /// <summary>
    /// The setup Update is easing toward; null when nothing is easing.
    /// </summary>
    private Setup m_easing;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            SetCameraParam();
        }
    }

    public void SetCameraParam()
    {
        CameraFollow follow = CameraFollow.Instance;
        if (follow == null)
        {
            return;
        }
        // Read runs before Apply, so the snapshot is the state from before this trigger. With
        // restorePreParam off, any earlier snapshot is dropped.
        m_previous = restorePreParam ? Read(follow) : null;
        Setup setup = new Setup();
        setup.distance = distance;
        setup.height = height;
        setup.shiftAngle = shiftAngle;
        setup.distanceDamping = distanceDamping;
        setup.heightDamping = heightDamping;
        setup.shiftDamping = shiftDamping;
        setup.lerpDamping = lerpDamping;
        setup.isFollowTarget = isFollowTarget;
        setup.isAutoRotate = isAutoRotate;
        setup.fieldOfView = fileOfView;
        setup.farClipPlane = farClipPlane;
        setup.targetPos = targetPos;
        setup.targetRot = targetRot;
        // This path always eases. The follow values change now, while the target pose and the view
        // change through Update; with a damping of 0 they land on the first Update.
        Apply(follow, setup, true);
    }

    public void RestoreCameraParam()
    {
        CameraFollow follow = CameraFollow.Instance;
        if (follow == null || m_previous == null)
        {
            return;
        }
        // restoreDemping decides whether the old setup is eased in or put on at once.
        Apply(follow, m_previous, restoreDemping);
        m_previous = null;
    }

    void Update()
    {
        CameraFollow follow = CameraFollow.Instance;
        if (m_easing == null || follow == null)
        {
            return;
        }
        float dt = Time.deltaTime;
        // done starts true, and each value still moving sets it false. Easing therefore ends only
        // when every value has arrived.
        bool done = true;
        if (follow.target != null)
        {
            follow.target.localPosition = Ease(follow.target.localPosition, m_easing.targetPos, targetPosDamping, dt, ref done);
            Quaternion rotation = Quaternion.Euler(m_easing.targetRot);
            // The rotation snaps into place when its damping is 0 or it is within 0.1 degree.
            if (targetRotDamping <= 0 || Quaternion.Angle(follow.target.localRotation, rotation) < 0.1f)
            {
                follow.target.localRotation = rotation;
            }
            else
            {
                done = false;
                // Each frame covers damping*dt of the angle that is left. With damping 2 at 60
                // frames a second that is about 3.3%, so the angle only closes in, and the
                // threshold above ends it.
                follow.target.localRotation = Quaternion.Slerp(follow.target.localRotation, rotation, targetRotDamping * dt);
            }
        }
        if (follow.cam != null)
        {
            follow.cam.fieldOfView = Ease(follow.cam.fieldOfView, m_easing.fieldOfView, fieldOfViewDamping, dt, ref done);
            follow.cam.farClipPlane = Ease(follow.cam.farClipPlane, m_easing.farClipPlane, farDamping, dt, ref done);
        }
        if (done)
        {
            m_easing = null;
        }
    }

    private void Apply(CameraFollow follow, Setup setup, bool damped)
    {
        follow.distance = setup.distance;
        follow.height = setup.height;
        follow.shiftAngle = setup.shiftAngle;
        follow.distanceDamping = setup.distanceDamping;
        follow.heightDamping = setup.heightDamping;
        follow.shiftDamping = setup.shiftDamping;
        follow.lerpDamping = setup.lerpDamping;
        follow.isFollowTarget = setup.isFollowTarget;
        follow.isAutoRotate = setup.isAutoRotate;
        if (damped)
        {
            m_easing = setup;
            return;
        }
        // An instant apply clears any easing in progress, so Update does not pull the values back
        // toward an older setup.
        m_easing = null;
        if (follow.target != null)
        {
            follow.target.localPosition = setup.targetPos;
            follow.target.localRotation = Quaternion.Euler(setup.targetRot);
        }
        if (follow.cam != null)
        {
            follow.cam.fieldOfView = setup.fieldOfView;
            follow.cam.farClipPlane = setup.farClipPlane;
        }
    }

    private static Setup Read(CameraFollow follow)
    {
        Setup setup = new Setup();
        setup.distance = follow.distance;
        setup.height = follow.height;
        setup.shiftAngle = follow.shiftAngle;
        setup.distanceDamping = follow.distanceDamping;
        setup.heightDamping = follow.heightDamping;
        setup.shiftDamping = follow.shiftDamping;
        setup.lerpDamping = follow.lerpDamping;
        setup.isFollowTarget = follow.isFollowTarget;
        setup.isAutoRotate = follow.isAutoRotate;
        // When the rig has no target or camera, these Setup fields keep their default values.
        if (follow.target != null)
        {
            setup.targetPos = follow.target.localPosition;
            setup.targetRot = follow.target.localEulerAngles;
        }
        if (follow.cam != null)
        {
            setup.fieldOfView = follow.cam.fieldOfView;
            setup.farClipPlane = follow.cam.farClipPlane;
        }
        return setup;
    }

    private static float Ease(float from, float to, float damping, float dt, ref bool done)
    {
        // Snaps to the goal when damping is 0 or less or the gap is under 0.01. For example, a
        // field of view going from 60 to 70 with damping 5 and dt 0.02 moves 10 × 0.1 = 1, to 61.
        if (damping <= 0 || Mathf.Abs(to - from) < 0.01f)
        {
            return to;
        }
        done = false;
        return Mathf.Lerp(from, to, damping * dt);
    }

    private static Vector3 Ease(Vector3 from, Vector3 to, float damping, float dt, ref bool done)
    {
        // The vector form compares the squared gap with 0.0001, which is a distance of 0.01 units.
        if (damping <= 0 || (to - from).sqrMagnitude < 0.0001f)
        {
            return to;
        }
        done = false;
        return Vector3.Lerp(from, to, damping * dt);
    }
}
