/// <summary>
/// Road surface generator kinds numbered 0 to 3, with None as the zero default.
/// </summary>
public enum TrackMeshGeneratorType
{
    None,
    Default,
    Empty,
    Water
}
