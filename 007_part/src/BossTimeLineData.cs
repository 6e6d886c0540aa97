/*
 * Serializable pair of a duration and a speed for one boss timeline step.
 */
using System;
using UnityEngine;

[Serializable]
public class BossTimeLineData
{
    public float time;    //持续时间
    public float speed;   //速度
}
