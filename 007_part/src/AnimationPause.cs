/*
 * Holds a point in a clip, a duration and a speed, the same three values PlayPause takes.
 */
using UnityEngine;
[System.Serializable]
public class AnimationPause
{
    public float percent;
    public float duration;
    public float speed;
}
