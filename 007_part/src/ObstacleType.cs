/// <summary>
/// Seven obstacle kinds valued 0 (静态障碍) through 6 (多功能).
/// </summary>
public enum ObstacleType
{    
    静态障碍,
    两点移动,
    原地漂浮,
    曲线移动,
    积木动画,
    折线移动,
    多功能,
}
