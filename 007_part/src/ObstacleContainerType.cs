/// <summary>
/// Two obstacle container kinds: 两点移动 is 0, 曲线移动 is 1.
/// </summary>
public enum ObstacleContainerType
{  
    两点移动,
    曲线移动,
}
