/// <summary>
/// Tag-only event, delivered to listeners registered under the Tag string.
/// </summary>
public class G_GameStatusEvent : GameEvent
{
    public const string Tag = "G_GameStatusEvent";
    public G_GameStatusEvent() : base(Tag) { }
}
