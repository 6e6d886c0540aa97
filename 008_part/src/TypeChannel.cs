/// <summary>
/// A single channel value, Type360, equal to zero.
/// </summary>
public enum TypeChannel
{
    Type360 = 0
}
