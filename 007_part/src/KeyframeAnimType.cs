/// <summary>
/// Two keyframe animation options; 行走循环 is 0 and the default.
/// </summary>
public enum KeyframeAnimType
{ 
    行走循环,
    行走循环加关键帧动画,  
}
