/// <summary>
/// Four-value enum whose members take implicit values 0 through 3.
/// </summary>
public enum ActiveType
{  
   	距离激活,
    触发器激活,
    关键帧激活,
    代码激活
}
