/// <summary>
/// Obstacle audio modes valued 0 (无, the default) through 4 (距离触发).
/// </summary>
public enum ObstacleAudioType
{  
    无,
    无限循环,
    动画触发,
    碰撞触发,
    距离触发,
}
