/// <summary>
/// Thirteen gesture values from Left (0) to None (12); the lowercase members and NONE are aliases
/// sharing those numbers.
/// </summary>
public enum Gesture
{
    Left = 0,
    Right = 1,
    Up = 2,
    Down = 3,
    Click = 4,
    Dark = 5,
    ShowTip = 6,
    MeshRoom = 7,
    Slingshot_1 = 8,
    SlingShot_2 = 9,
    River = 10,
    End = 11,
    None = 12,

    left = Left,
    right = Right,
    up = Up,
    down = Down,
    end = End,
    NONE = None,
}
