using UnityEngine;

/// <summary>
/// The Hermite curve a runner's path run follows, kept on the runner; its wrap modes match
/// eWrapMode member for member. With no points it stays where its object is.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
    private SpawnSplineInterpolator m_curve = new SpawnSplineInterpolator();
    private int m_count;

    public void Reset()
    {
        m_curve.Reset();
        m_count = 0;
    }

    public void AddPoint(Vector3 pos, Quaternion rotation, float time, Vector2 easeInOut)
    {
        m_curve.AddPoint(pos, rotation, time, easeInOut);
        m_count++;
    }

    public void StartInterpolation(bool rotations, eWrapMode mode)
    {
        m_curve.StartInterpolation(rotations, (SpawnWrapMode)mode);
    }

    public Vector3 GetHermiteAtTime(float time)
    {
        if (m_count == 0)
        {
            return transform.position;
        }
        return m_curve.GetHermiteAtTime(time);
    }
}
