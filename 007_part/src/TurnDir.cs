/// <summary>
/// Turn directions with None as 0, so an unset value is None.
/// </summary>
public enum TurnDir
{
    None,
    Left,
    Right,
}
