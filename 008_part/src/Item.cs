using System.Xml.Serialization;

/// <summary>
/// A row of the item table. The Item that ItemManager.GetItem returns is the live one, whose Count
/// and Level ItemManager changes and saves; a new or cloned Item is a detached copy.
/// </summary>
public class Item
{
    public int itemId;
    public string name;
    public string tag;
    public string spriteName;
    public string description;
    /// <summary>
    /// The pay config id that buys this item.
    /// </summary>
    public int price;
    /// <summary>
    /// What a new player holds of it, and at which level.
    /// </summary>
    public int startCount;
    public int startLevel;

    private int m_count;
    private int m_level;

    [XmlIgnore]
    public int Count
    {
        get
        {
            return m_count;
        }
        set
        {
            m_count = value;
        }
    }

    [XmlIgnore]
    public int Level
    {
        get
        {
            return m_level;
        }
        set
        {
            m_level = value;
        }
    }
}
