using System;
using UnityEngine;

/// <summary>
/// Playback settings of one clip.
/// </summary>
[Serializable]
public class animValue
{
    public float speed = 1f;
    public WrapMode wrapMode = WrapMode.Loop;
}
