using System;
using UnityEngine;

/// <summary>
/// The moving part of a road build: how it moves and turns once the player is near; saved as
/// BuildComponentInfoData.
/// </summary>
[Serializable]
public class BuildComponentInfo
{
    public int moveType;
    public int rotateType;
    public Vector3 target;
    public float speed;
    public float acceration;
    public float activeDis;
    public ObstacleAnimClip animClip;
}
