/// <summary>
/// Value kinds: whole number, floating-point number and text, in that order.
/// </summary>
public enum G_ValueType
{
    Int,
    Float,
    String,
}
