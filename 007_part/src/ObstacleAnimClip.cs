/*
 * Serializable settings pairing an animation clip name with its speed and wrap mode.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleAnimClip {
    /// 动画片段名称.
    public string name;
    /// 速度.
    public float speed = 1f;
    /// 环绕模式.
    public WrapMode wrapMode;
}
