/// <summary>
/// Three back-button behaviours, Close, Back_Trans and Back, numbered zero to two.
/// </summary>
public enum BackBtnType
{
    Close = 0,
    Back_Trans = 1,
    Back = 2
}
