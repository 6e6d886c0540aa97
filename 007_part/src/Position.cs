/// <summary>
/// Middle, Left and Right take 0, 1 and 2; Middle is default.
/// </summary>
public enum Position    // 这里面包含了行程开场动画中的枚举类型
{
    Middle,
    Left,
    Right
}
