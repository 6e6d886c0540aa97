/*
 * Swipe directions valued 0 (Up) to 5 (None); default(SwipeDir) is Up, not None.
 */
using UnityEngine;

public enum SwipeDir
{
    Up,
    Down,
    Left,
    Right,
    Middle,
    None // 什么方向都不是
}
