using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path through this object's children in their order (see HowinSplineLogic for which are
/// control points). Init reads their current positions.
/// </summary>
public class HowinSpline : MonoBehaviour
{
    public HowinSplineLogic logic = new HowinSplineLogic();

    public void Init()
    {
        List<Vector3> positions = new List<Vector3>();
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            positions.Add(transform.GetChild(i).position);
        }
        logic.Init(positions);
    }
}
