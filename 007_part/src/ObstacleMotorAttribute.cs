using System;
using UnityEngine;

/// <summary>
/// One patrolling obstacle of a MoveObjectSpawn: its place and its ObstacleMotorCS settings.
/// </summary>
[Serializable]
public class ObstacleMotorAttribute
{
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Transform PointA;
    public Vector3 pointA;
    public Transform PointB;
    public Vector3 pointB;
    public float Speed = 5f;
    public float MinDis = 0.5f;
    public float RoationSmooth = 5f;
}
