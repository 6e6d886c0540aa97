using System;

/// <summary>
/// How an air enemy reacts to a hit: pushed back backDist over duration, or lifted by height and
/// scaled, held inAirTime, then back.
/// </summary>
[Serializable]
public class HurtConfig
{
    public float duration;
    public float backDist;
    public float height;
    public float scale = 1f;
    public float inAirTime;
}
