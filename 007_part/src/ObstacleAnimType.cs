/// <summary>
/// Obstacle animation modes valued 0 (无) through 12 (待机循环一次).
/// </summary>
public enum ObstacleAnimType
{  
    无,
    
    待机循环,
    待机循环加距离触发,
    播放一次加距离触发,
    距离触发加待机循环,
    待机循环加碰撞触发,
    随机动画,
    循环抵达目标点触发,
    距离触发加循环抵达目标点静止,
    距离触发加随机动画,
    距离触发一个动画,
    时间触发连环动画,
    待机循环一次,
}
