/// <summary>
/// Enum of three AI kinds, valued 0 (忽略) through 2 (道具).
/// </summary>
public enum AIType
{  
   	忽略,
    普通,
    道具,
}
