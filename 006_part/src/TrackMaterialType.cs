/// <summary>
/// Road material kinds saved as a chunk's trackType: TRACK_GROUND is 0, River is 1.
/// </summary>
public enum TrackMaterialType
{
    TRACK_GROUND,
    River
}
