/*
 * Serializable local transform values plus a box center and size.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TriggerTargetInfo
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public Vector3 center;
    public Vector3 size;
}
