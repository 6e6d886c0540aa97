/// <summary>
/// Tag-only event; the dispatcher routes it to listeners registered under Tag.
/// </summary>
public class G_CollectionCoinEvent : GameEvent
{
    public const string Tag = "G_CollectionCoinEvent";
    public G_CollectionCoinEvent() : base(Tag) { }
}
