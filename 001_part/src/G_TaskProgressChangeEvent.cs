/// <summary>
/// Tag-only event; listeners register under Tag to receive it.
/// </summary>
public class G_TaskProgressChangeEvent : GameEvent
{
    public const string Tag = "G_TaskProgressChangeEvent";
    public G_TaskProgressChangeEvent() : base(Tag) { }
}
