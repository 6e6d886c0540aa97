/*
 * Serializable settings pairing a broken-line type with an animation, playback options and
 * movement speed.
 */
using System;
using UnityEngine;

[Serializable]
public class BrokenLineAnimEvent
{
    public BrokenLineType type;
    public string animName;
    public float animSpeed;
    public bool loop;                   //是否循环
    public float moveSpeed;             //跑动速度
    public bool isExpend;               //是否折叠
}
