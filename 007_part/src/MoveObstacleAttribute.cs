using System;
using UnityEngine;

/// <summary>
/// Two-point move of an obstacle container or an obstacle: from moveStart to moveEnd (local to the
/// parent) at moveSpeed units a second, turning toward its heading with rotationSmooth (0 keeps its
/// rotation); with isLoop it goes back and forth. Equal points leave it where it stands.
/// </summary>
[Serializable]
public class MoveObstacleAttribute
{
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB;
    public float moveSpeed = 1f;
    public float rotationSmooth;
    public bool isLoop;

    private Transform Self;
    private Vector3 from;
    private Vector3 to;
    private bool finished;

    public void Init(Transform tr)
    {
        Self = tr;
        from = moveStart;
        to = moveEnd;
        finished = moveStart == moveEnd || moveSpeed <= 0;
        if (!finished)
        {
            Self.localPosition = moveStart;
        }
    }

    public void Update()
    {
        if (Self == null || finished) return;
        Vector3 next = Vector3.MoveTowards(Self.localPosition, to, moveSpeed * Time.deltaTime);
        Vector3 step = next - Self.localPosition;
        Self.localPosition = next;
        if (rotationSmooth > 0 && step.sqrMagnitude > 0f)
        {
            Vector3 worldStep = Self.parent != null ? Self.parent.TransformDirection(step) : step;
            Quaternion look = Quaternion.LookRotation(worldStep);
            Self.rotation = Quaternion.Slerp(Self.rotation, look, Mathf.Clamp01(rotationSmooth * Time.deltaTime));
        }
        if ((Self.localPosition - to).sqrMagnitude <= 0.0001f)
        {
            if (isLoop)
            {
                Vector3 tmp = from;
                from = to;
                to = tmp;
            }
            else
            {
                finished = true;
            }
        }
    }

    public void Deserialize(ObstacleContainerFieldInfo info)
    {
        moveStart = info.moveStart;
        moveEnd = info.moveEnd;
        PointB = info.PointB;
        moveSpeed = info.moveSpeed;
        rotationSmooth = info.rotationSmooth;
        isLoop = info.isLoop;
    }

    public void Serialize(ObstacleContainerFieldInfo info)
    {
        info.moveStart = moveStart;
        info.moveEnd = moveEnd;
        info.PointB = PointB;
        info.moveSpeed = moveSpeed;
        info.rotationSmooth = rotationSmooth;
        info.isLoop = isLoop;
    }
}
