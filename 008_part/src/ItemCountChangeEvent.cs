/// <summary>
/// Event raised when an item's count changes; listeners read itemId to learn which item.
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
    public const string ITEM_COUNT_CHANGE_EVENT_TAG = "ItemCountChangeEvent";
    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId) : base(ITEM_COUNT_CHANGE_EVENT_TAG)
    {
        this.itemId = itemId;
    }
}
