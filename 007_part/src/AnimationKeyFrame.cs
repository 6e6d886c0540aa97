/*
 * Scales a time by keyFrame/totalFrame, so frame 12 of 30 over 2 s gives 0.8 s.
 */
using UnityEngine;
[System.Serializable]
public class AnimationKeyFrame
{
    public int keyFrame;
    public int totalFrame;

    public float GetKeyFrameTime(float time)
    {
        return time * keyFrame / totalFrame;
    }
}
