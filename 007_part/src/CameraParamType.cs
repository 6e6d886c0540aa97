/// <summary>
/// Two camera-parameter options; 无 is 0 and therefore the default.
/// </summary>
public enum CameraParamType
{  
    无,
    替换相机参数加自动恢复,
}
