/*
 * One cross-section of the track surface: edge points, segment points, orientation and colours.
 */
using UnityEngine;


public struct TrackPoint
{
    public Vector3 left;
    public Vector3 right;
    public Vector3 normal;
    public Vector3 tangent;
    public Vector3 leftSegment; // 左分界线上的点
    public Vector3 rightSegment; //右分界线上的点
    public float height;
    public Color32 trackColor;
    public Color32 sidewallColor;

    /// <summary>
    /// Derived from the two edges, so both follow any change to left or right.
    /// </summary>
    public float width => (right - left).magnitude;
    public Vector3 position => left + (right - left) * 0.5f;
}
