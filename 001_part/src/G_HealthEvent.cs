/// <summary>
/// Tag-only event; listeners subscribe using its Tag constant.
/// </summary>
public class G_HealthEvent : GameEvent
{
    public const string Tag = "G_HealthEvent";
    public G_HealthEvent() : base(Tag) { }
}
