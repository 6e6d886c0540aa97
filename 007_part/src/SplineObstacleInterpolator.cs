using UnityEngine;

/// <summary>
/// The Hermite curve a moving obstacle follows, kept on the obstacle; the curve itself is a
/// SpawnSplineInterpolator, whose wrap modes match ObstacleWrapMode member for member.
/// </summary>
public class SplineObstacleInterpolator : MonoBehaviour
{
    private SpawnSplineInterpolator m_curve = new SpawnSplineInterpolator();

    public void Reset()
    {
        m_curve.Reset();
    }

    public void AddPoint(Vector3 pos, Quaternion rotation, float time, Vector2 easeInOut)
    {
        m_curve.AddPoint(pos, rotation, time, easeInOut);
    }

    public void StartInterpolation(bool rotations, ObstacleWrapMode mode)
    {
        m_curve.StartInterpolation(rotations, (SpawnWrapMode)mode);
    }

    public void SetAutoCloseMode(float joiningPointTime)
    {
        m_curve.SetAutoCloseMode(joiningPointTime);
    }

    public Vector3 GetHermiteAtTime(float time)
    {
        return m_curve.GetHermiteAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        return m_curve.GetQuaternionAtTime(time);
    }
}
