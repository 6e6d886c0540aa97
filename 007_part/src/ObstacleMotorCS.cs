using UnityEngine;

/// <summary>
/// Walks an obstacle back and forth between two points at Speed, turning toward where it goes with
/// RoationSmooth (0 keeps its rotation). A point is the Transform PointA/PointB when set, otherwise
/// pointA/pointB local to the obstacle's parent; it turns back within MinDis of a point.
/// </summary>
public class ObstacleMotorCS : MonoBehaviour
{
    public Transform PointA;
    public Vector3 pointA;
    public Transform PointB;
    public Vector3 pointB;
    public float Speed = 5f;
    public float MinDis = 0.5f;
    public float RoationSmooth = 5f;

    private bool m_toB = true;

    void OnEnable()
    {
        m_toB = true;
    }

    private Vector3 GetPoint(Transform point, Vector3 local)
    {
        if (point != null) return point.position;
        return transform.parent != null ? transform.parent.TransformPoint(local) : local;
    }

    void Update()
    {
        Vector3 target = m_toB ? GetPoint(PointB, pointB) : GetPoint(PointA, pointA);
        Vector3 offset = target - transform.position;
        if (offset.magnitude <= MinDis)
        {
            m_toB = !m_toB;
            return;
        }
        Vector3 step = Vector3.ClampMagnitude(offset, Speed * Time.deltaTime);
        transform.position += step;
        if (RoationSmooth > 0 && step.sqrMagnitude > 0f)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(step), Mathf.Clamp01(RoationSmooth * Time.deltaTime));
        }
    }
}
