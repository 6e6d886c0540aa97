/*
 * Plain data holder grouping a position, a waypoint index and a distance value, with no behaviour.
 */
using UnityEngine;

public class SplineTrackInfo{

    public Vector3 position;
    public int wayPointIndex;
    public float deltaDistance;

}
