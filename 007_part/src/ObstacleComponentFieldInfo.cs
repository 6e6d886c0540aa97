/*
 * Holds one obstacle's settings as plain fields with starting values: placement and collider,
 * activation, two-point or spline movement, broken-line and catch behaviour, spawn and launch
 * values, animation, particles, camera and protection. It has no methods. Every field has a
 * namesake in ObstacleComponentFieldInfoData, where enum-typed fields become ints and nested infos
 * become their Data types, so values can be carried between the two by name. Because the class is
 * [Serializable], Unity can keep it inside objects edited in the inspector.
 */
using System;
using UnityEngine;

/// <summary>
/// One obstacle of an obstacle group: which pooled obstacle, where, how it is activated and what it
/// does then. isSpawned and isHide are the group's run-time marks for the current pass. Saved as
/// ObstacleComponentFieldInfoData.
/// </summary>
[Serializable]
public class ObstacleComponentFieldInfo
{
    public bool isSpawned;
    public bool isHide;
    public int containerId;
    public int obstacleID;
    public float moveSpeed = 1f;
    public float activeDistance = 50f;
    public Vector3 localPosition;
    /// <summary>
    /// Starts at identity because an all-zero Quaternion, the default for the type, is not a valid
    /// rotation.
    /// </summary>
    public Quaternion localRotation = Quaternion.identity;
    /// <summary>
    /// Starts at one so a fresh obstacle keeps its model's size instead of collapsing to zero
    /// scale.
    /// </summary>
    public Vector3 localScale = Vector3.one;
    public float colliderRadius;
    public Vector3 colliderCenter;
    public Vector3 colliderSize;
    public ActiveType activeType;
    public TriggerTargetInfo triggerTargetInfo;

    public MoveSpaceType spaceType;
    public Vector3 moveStart;
    public Vector3 moveEnd;
    public Vector3 PointB;
    public float rotationSmooth;
    public bool isLoop;
    public bool AutoClose;
    /// <summary>
    /// Both spline arrays start empty rather than null, so Length and loops work on a fresh info.
    /// </summary>
    public Vector3[] splineNodePos = new Vector3[0];
    public Quaternion[] splineNodeRot = new Quaternion[0];

    public int openType;
    public Vector3[] brokenLinePos = new Vector3[0];
    public BrokenLineAnimEvent[] brokenLineAnimEvent = new BrokenLineAnimEvent[0];
    public CatchObstacleInfo catchObsInfo;

    public int spawnType;
    public int spawnID;
    public int catchAnimID;
    public float startSpeed;
    public Vector3 bounceTarget;
    public Vector3 bounceStart;
    public Vector3 openMechanism1;
    public Vector3 openMechanism2;
    public Vector3 openMechanism3;
    public Vector3 openMechanism4;
    public int mechanismCount;
    /// <summary>
    /// The three launch values start at 15 and accTime at 0.7; ObstacleComponentFieldInfoData uses
    /// the same starting values, so a fresh info and a fresh saved record agree.
    /// </summary>
    public float upSpeed = 15.0f;
    public float flySpeed = 15.0f;
    public float gravity = 15.0f;
    public float accTime = 0.7f;
    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public AIType aiType;
    public bool random;
    public float randomRate = 1f;

    public int totemsAniID;
    public float activeAnimDis;
    public bool isFowardPlay;
    public bool isActiveTargetEffect;
    public ObstacleAnimType animType;
    public ObstacleMoreData[] moreDataList = new ObstacleMoreData[0];
    public ObstacleComponentCurvedVO obstacleCurved = new ObstacleComponentCurvedVO();
    public ObstacleComponentDebuffVO obstacleDebuff = new ObstacleComponentDebuffVO();
    public ObstacleAnimClip animClip;
    public ObstacleAnimClip activeAnimClip;
    public float delayPlayTime;
    public ObstacleMultiAnimData multiAnimDef = new ObstacleMultiAnimData();
    public ObstacleMultiAnimTriggerData multiAnimTriggerData = new ObstacleMultiAnimTriggerData();
    public ObstacleMultiAnimData[] multiAnimList = new ObstacleMultiAnimData[0];
    public string[] idleAnimNames = new string[0];
    public float minRandomTime;
    public float maxRandomTime;

    public ParticleType particleType;
    public float activeParticleDis;
    /// <summary>
    /// isRender is the only bool here that starts true; the saved record starts it true as well.
    /// </summary>
    public bool isRender = true;
    public bool openDistanceMode;
    public KeyframeAnimAttribute keyframeAttribute;
    public CameraParamType cameraParamType;
    public CameraParameterRecorderData cameraParameterRecorderData;
    public bool skillProtected;
    public int HP;
}
