/// <summary>
/// Two model display modes, Default as zero and Special as one.
/// </summary>
public enum TypeModelShow
{
    Default = 0,
    Special = 1
}
