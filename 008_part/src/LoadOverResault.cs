/// <summary>
/// Two load-completion modes, SET as zero and CALLBACK as one.
/// </summary>
public enum LoadOverResault
{
    SET = 0,
    CALLBACK = 1
}
