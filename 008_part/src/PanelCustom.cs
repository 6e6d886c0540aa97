/// <summary>
/// Panel depths that screens open at.
/// </summary>
public enum PanelCustom
{
    None = 0,
}
