/// <summary>
/// Tag-only event; the dispatcher matches listeners by its Tag value.
/// </summary>
public class G_KillNpcEvent : GameEvent
{
    public const string Tag = "G_KillNpcEvent";
    public G_KillNpcEvent() : base(Tag) { }
}
