using System;
using UnityEngine;

/// <summary>
/// An obstacle container's settings inside an obstacle group: its place, trigger box, activation,
/// and either a two-point move (moveStart to moveEnd, turning toward PointB) or a spline path.
/// Saved as ObstacleContainerFieldInfoData.
/// </summary>
[Serializable]
public class ObstacleContainerFieldInfo
{
    public int containerId;
    public ObstacleContainerType type;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public bool openDistanceMode;
    public Vector3 center;
    public Vector3 size = Vector3.one;
    public ActiveType activeType;
    public float activeDistance = 50f;
    public float moveSpeed = 1f;
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB;
    public float rotationSmooth;
    public bool isLoop;
    public bool AutoClose;
    public Vector3[] splineNodePos = new Vector3[0];
    public Quaternion[] splineNodeRot = new Quaternion[0];
}
