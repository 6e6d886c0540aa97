/// <summary>
/// Outcome of entering a level: success, or the reason it was refused.
/// </summary>
public enum EnterGameResult
{
    Success,
    Last_Level_Not_Complete,
    Lock_Physical,
}
