/// <summary>
/// Event carrying an item id, routed to listeners registered under Tag.
/// </summary>
public class G_ConsumeEvent : GameEvent
{
    public const string Tag = "G_ConsumeEvent";

    public int itemId;

    public G_ConsumeEvent(int consumeItemId)
        : base(G_ConsumeEvent.Tag)
    {
        this.itemId = consumeItemId;
    }
}
