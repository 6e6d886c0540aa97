/// <summary>
/// Buff prop kinds numbered 1 to 7, so default value 0 matches no member.
/// </summary>
public enum BuffPropType
{
    跟踪导弹 = 1,
    护盾,    
    香蕉皮,
    加速器,
    大水泡,
    飞碟,
    红包,    
}
