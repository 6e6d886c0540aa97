/// <summary>
/// Tag-only event; listeners must register under Tag's value, which differs from the class name.
/// </summary>
public class G_TimeRemainChangeEvent : GameEvent
{
    public const string Tag = "TimeRemainChangeEvent";
    public G_TimeRemainChangeEvent() : base(Tag) { }
}
