/// <summary>
/// Track point generator kinds: None is the zero default, and Default is 1.
/// </summary>
public enum TrackPointGeneratorType
{
    None,
    Default
}
