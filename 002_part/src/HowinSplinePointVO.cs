using UnityEngine;

public class HowinSplinePointVO
{
    public Vector3 position;
    public bool isControl;
    /// <summary>
    /// Length of the path from its start to this point; a control point holds the length at the
    /// start of its segment.
    /// </summary>
    public float distance;
}
