/// <summary>
/// Pairs an item id with a push type and rate, and looks up the Item from ItemManager on first
/// access of Iitem, caching it for later reads.
/// </summary>
public class PushData : IItemData
{
    public int m_itemID;
    private Item m_item;
    public PushTypeY m_type;
    public float m_rate;
    public PushData(int itemID, PushTypeY type, float rate)
    {
        m_itemID = itemID;
        m_type = type;
        m_rate = rate;
    }
    public PushData()
    { }

    public Item Iitem
    {
        get
        {
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(m_itemID);
            }
            return m_item;
        }
    }
}
