/// <summary>
/// Moves a runner to the lane targetTrackId (-1, 0 or 1). The name keeps the listeners' spelling.
/// </summary>
public class CharacterChangeTrackEvent : GameEvent
{
    public const string Name = "CHARACTER_CHNAGE_TRACK_EVT";

    public CharacterControl characterCtrl;
    public int targetTrackId;

    public CharacterChangeTrackEvent(CharacterControl characterCtrl, int targetTrackId) : base(Name)
    {
        this.characterCtrl = characterCtrl;
        this.targetTrackId = targetTrackId;
    }
}
