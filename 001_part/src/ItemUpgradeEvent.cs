/// <summary>
/// Event tagged "ItemUpgradeEvent" that carries the ID of the upgraded item.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
	public const string ITEM_UPGRADE_EVENT_TAG = "ItemUpgradeEvent";
	public ItemID itemId;
	public ItemUpgradeEvent(ItemID itemId):base(ITEM_UPGRADE_EVENT_TAG)
	{
		this.itemId = itemId;
	}
}
