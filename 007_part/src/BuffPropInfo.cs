using System;
using UnityEngine;

/// <summary>
/// A buff prop's placement and settings inside an obstacle group; saved as BuffPropInfoData.
/// </summary>
[Serializable]
public class BuffPropInfo
{
    public BuffPropType type;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public int spawnID;
    public float buffKeepDuration;
    public float showRate = 1;
    public Vector3 colliderSize = Vector3.one;
    public bool isShow = true;
}
