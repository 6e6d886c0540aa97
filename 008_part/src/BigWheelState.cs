/// <summary>
/// Four wheel states numbered zero to three, from Wheelstart through Refreshing.
/// </summary>
public enum BigWheelState
{
    Wheelstart = 0,
    Wheeling = 1,
    Wheelend = 2,
    Refreshing = 3
}
