/*
 * Deserialize loads the saved settings and records the start pose, and Update then drives the part
 * from that pose. Update waits until it is active and plays the clip once. After that it advances
 * a distance each frame along the length of target, and turns that progress into a local position
 * and/or rotation. Serialize writes the fields back out for saving.
 */
using UnityEngine;

/// <summary>
/// The moving part of a road build. Once the player is within activeDis (at once when activeDis is
/// 0) it plays animClip and goes the way of target: moved by it (moveType not 0) and/or turned by
/// it as Euler angles (rotateType not 0), starting at speed and gaining acceration a second.
/// </summary>
public class BuildComponent : MonoBehaviour
{
    public int moveType;
    public int rotateType;
    public Vector3 target;
    public float speed = 1f;
    public float acceration;
    public float activeDis;
    public ObstacleAnimClip animClip = new ObstacleAnimClip();

    private Vector3 m_startPos;
    private Quaternion m_startRot;
    private bool m_isActive;
    private float m_curSpeed;
    private float m_distance;

    /// <summary>
    /// The clip is written into a new ObstacleAnimClip, so the info does not hold this component's
    /// own clip object.
    /// </summary>
    public void Serialize(BuildComponentInfo info)
    {
        info.moveType = moveType;
        info.rotateType = rotateType;
        info.target = target;
        info.speed = speed;
        info.acceration = acceration;
        info.activeDis = activeDis;
        if (animClip != null)
        {
            info.animClip = new ObstacleAnimClip();
            info.animClip.name = animClip.name;
            info.animClip.speed = animClip.speed;
            info.animClip.wrapMode = animClip.wrapMode;
        }
    }

    public void Deserialize(BuildComponentInfo info)
    {
        if (info != null)
        {
            moveType = info.moveType;
            rotateType = info.rotateType;
            target = info.target;
            speed = info.speed;
            acceration = info.acceration;
            activeDis = info.activeDis;
            if (info.animClip != null)
            {
                animClip = info.animClip;
            }
        }
        // All movement is measured from the local pose the part has at this moment. Progress and
        // speed start over, so a part that is loaded again runs again from here.
        m_startPos = transform.localPosition;
        m_startRot = transform.localRotation;
        m_isActive = false;
        m_curSpeed = speed;
        m_distance = 0;
    }

    void Update()
    {
        if (!Application.isPlaying) return;
        if (!m_isActive)
        {
            // An activeDis of 0 or less turns the part on at the first Update. Otherwise the
            // squared distances are compared: with activeDis 20 the part starts once the player is
            // within 20 units (400 squared).
            if (activeDis > 0)
            {
                if (PlayerControl.Instance == null) return;
                Vector3 offset = transform.position - PlayerControl.Instance.trans.position;
                if (offset.sqrMagnitude > activeDis * activeDis) return;
            }
            m_isActive = true;
            PlayAnim();
        }

        // The length of target is the path for moving and for turning alike. For example, target
        // (0,90,0) with rotateType set gives a total of 90, so at speed 30 and no acceration the
        // part turns 90 degrees in 3 seconds. It stops once m_distance reaches the total.
        float total = target.magnitude;
        if (total <= 0f || m_distance >= total || (moveType == 0 && rotateType == 0)) return;
        // Min makes the last step land exactly on target. The speed grows after the step, so the
        // first frame moves at speed.
        m_distance = Mathf.Min(total, m_distance + m_curSpeed * Time.deltaTime);
        m_curSpeed += acceration * Time.deltaTime;
        float progress = m_distance / total;
        if (moveType != 0)
        {
            transform.localPosition = m_startPos + target * progress;
        }
        if (rotateType != 0)
        {
            transform.localRotation = m_startRot * Quaternion.Euler(target * progress);
        }
    }

    private void PlayAnim()
    {
        // Nothing plays when the clip has no name or the child Animation has no state by that
        // name.
        if (animClip == null || string.IsNullOrEmpty(animClip.name)) return;
        Animation anim = GetComponentInChildren<Animation>();
        if (anim == null || anim[animClip.name] == null) return;
        anim[animClip.name].speed = animClip.speed;
        anim[animClip.name].wrapMode = animClip.wrapMode;
        anim.Play(animClip.name);
    }
}
