/// <summary>
/// A runner taunts; its model plays the scoff.
/// </summary>
public class CharacterScoffEvent : GameEvent
{
    public const string Name = "CHARACTER_SCOFF_EVT";

    public CharacterControl characterCtrl;

    public CharacterScoffEvent(CharacterControl characterCtrl) : base(Name)
    {
        this.characterCtrl = characterCtrl;
    }
}
