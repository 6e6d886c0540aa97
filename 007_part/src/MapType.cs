/// <summary>
/// FIXED content is laid as given and its obstacles, buildings and enemies are preloaded for the
/// level; NOT_COLLECT content is laid but left out of the preload lists.
/// </summary>
public enum MapType
{
    FIXED,
    NOT_COLLECT,
}
