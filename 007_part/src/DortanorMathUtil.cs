using UnityEngine;

public static class DortanorMathUtil
{
    /// <summary>
    /// Where point projects onto the line from start to end: 0 at start, 1 at end, outside 0..1
    /// beyond them.
    /// </summary>
    public static float PointToLine(Vector3 start, Vector3 end, Vector3 point)
    {
        Vector3 line = end - start;
        float sqrLength = line.sqrMagnitude;
        if (sqrLength <= 0)
        {
            return 0;
        }
        return Vector3.Dot(point - start, line) / sqrLength;
    }
}
