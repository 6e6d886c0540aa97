/*
 * Serializable record of one prop's local transform, spawn ID, duration, collider radius, show
 * rate and visibility flag.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PropSpawnInfo
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public int spawnID;
    public float duration;
    public float colliderRadius = 1;
    public float showRate = 1;
    public bool isShow = true;
}
