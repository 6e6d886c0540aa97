/// <summary>
/// Lists three addition kinds, NONE, NUMBIC and Rate, numbered zero to two.
/// </summary>
public enum AdditionType
{
    NONE = 0,
    NUMBIC = 1,
    Rate = 2
}
