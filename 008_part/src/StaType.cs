/// <summary>
/// Five members with Chinese names, numbered zero to four.
/// </summary>
public enum StaType
{
    位置 = 0,
    旋转 = 1,
    缩放 = 2,
    颜色 = 3,
    透明 = 4
}
