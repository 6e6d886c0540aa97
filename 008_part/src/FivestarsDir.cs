/// <summary>
/// Two directions, Horizontally as zero and Vertically as one.
/// </summary>
public enum FivestarsDir
{
    Horizontally = 0,
    Vertically = 1
}
