/// <summary>
/// Trigger kinds 普通, 上跳 and 下滑, valued 0 through 2.
/// </summary>
public enum TriggerType
{  
   	普通,
    上跳,
    下滑,
    
}
