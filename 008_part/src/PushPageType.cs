/// <summary>
/// Two push page kinds numbered zero and one; the member 体力推送 is an alias of Resurrect.
/// </summary>
public enum PushPageType
{
    Normal = 0,
    Resurrect = 1,

    体力推送 = Resurrect,
}
