/*
 * Serializable trigger settings: replacement prefab, speeds, gravity, acceleration time, bounce
 * transforms, up to four mechanism transforms with a count, pickup triggers and an animation clip.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TriggerResultData
{
    public GameObject newPrefab;

    public float upSpeed = 15.0f;

    public float flySpeed = 15.0f;

    public float gravity = 15.0f;

    public float accTime = 0.7f;

    public Transform bounceTarget;

    public Transform bounceStart;

    public Transform openMechanism1;
    public Transform openMechanism2;
    public Transform openMechanism3;
    public Transform openMechanism4;
    public int mechanismCount;
    /// <summary>
    /// 拾取物Trigger
    /// </summary>
    public GameObject[] pickupTrigger;

    /// <summary>
    /// 障碍物触发动画信息
    /// </summary>
    public ObstacleAnimClip triggerAnimClip = new ObstacleAnimClip();
}
