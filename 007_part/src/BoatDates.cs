using System;
using UnityEngine;

public class BoatDates : MonoBehaviour
{
    public BoatPoses boatPoses;
}

/// <summary>
/// Seat anchors for one, two or three players. Assign all three.
/// </summary>
[Serializable]
public class BoatPoses
{
    /// <summary>
    /// 单人方式的位置
    /// </summary>
    public GameObject Pos_Player_I;
    /// <summary>
    /// 双人方式的位置
    /// </summary>
    public GameObject Pos_Player_II;
    /// <summary>
    /// 三人方式的位置
    /// </summary>
    public GameObject Pos_Player_III;
}
