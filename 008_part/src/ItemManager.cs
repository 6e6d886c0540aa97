using System.Collections.Generic;

/// <summary>
/// The inventory. Item names, tags and sprites come from the table "ItemCfg"; counts and levels
/// are saved per item id (a new player starts with the table's startCount and startLevel), and
/// every change is announced with ItemCountChangeEvent or ItemUpgradeEvent.
/// </summary>
public class ItemManager
{
    private const string CFG_NAME = "ItemCfg";
    private const string KEY_COUNT = "item_count_";
    private const string KEY_LEVEL = "item_level_";

    private static ItemManager s_instance;

    private Dictionary<int, Item> m_items = new Dictionary<int, Item>();

    public static ItemManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new ItemManager();
            }
            return s_instance;
        }
    }

    public ItemManager()
    {
        LoadConfig();
    }

    /// <summary>
    /// An id missing from the table still gets a live item (with empty texts), so its count can be
    /// kept.
    /// </summary>
    public Item GetItem(int itemId)
    {
        Item item;
        if (!m_items.TryGetValue(itemId, out item))
        {
            Log.d("item not in " + CFG_NAME + " : " + itemId);
            item = new Item();
            item.itemId = itemId;
            AddLiveItem(item);
        }
        return item;
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int) itemId);
    }

    /// <summary>
    /// count may be negative. A zero count changes nothing and raises no event.
    /// </summary>
    public void AddItem(int itemId, int count)
    {
        if (count == 0)
        {
            return;
        }
        Item item = GetItem(itemId);
        item.Count += count;
        PlayerUtils.Save(KEY_COUNT + itemId, item.Count);
        GameEventDispatcher.dispatcherEvent(null, new ItemCountChangeEvent((ItemID) itemId));
    }

    public void AddItem(ItemID itemId, int count)
    {
        AddItem((int) itemId, count);
    }

    /// <summary>
    /// With fewer than count held (or a negative count) nothing changes and false is returned.
    /// </summary>
    public bool UseItem(int itemId, int count = 1)
    {
        if (count < 0)
        {
            return false;
        }
        Item item = GetItem(itemId);
        if (item.Count < count)
        {
            return false;
        }
        AddItem(itemId, -count);
        return true;
    }

    public bool UseItem(ItemID itemId, int count)
    {
        return UseItem((int) itemId, count);
    }

    /// <summary>
    /// Sets the level, also to a lower one; the same level raises no event.
    /// </summary>
    public void UpgradeItemTo(int itemId, int level)
    {
        Item item = GetItem(itemId);
        if (item.Level == level)
        {
            return;
        }
        item.Level = level;
        PlayerUtils.Save(KEY_LEVEL + itemId, level);
        GameEventDispatcher.dispatcherEvent(null, new ItemUpgradeEvent((ItemID) itemId));
    }

    /// <summary>
    /// A detached copy holding count and the live item's level; changing it changes nothing saved.
    /// </summary>
    public Item CloneItem(int itemId, int count)
    {
        Item source = GetItem(itemId);
        Item item = new Item();
        CopyDefinition(source, item);
        item.Count = count;
        item.Level = source.Level;
        return item;
    }

    /// <summary>
    /// Live items in id order.
    /// </summary>
    public List<Item> getItemsByTag(string tag)
    {
        List<Item> list = new List<Item>();
        foreach (Item item in m_items.Values)
        {
            if (item.tag == tag)
            {
                list.Add(item);
            }
        }
        list.Sort((a, b) => a.itemId.CompareTo(b.itemId));
        return list;
    }

    /// <summary>
    /// On a reload the live items keep their identity and only take the new table texts.
    /// </summary>
    private void LoadConfig()
    {
        List<Item> rows = new List<Item>();
        FileUtil.loadConfig<List<Item>>(CFG_NAME, ref rows, OnCfgReload);
        if (rows == null)
        {
            return;
        }
        foreach (Item row in rows)
        {
            Item item;
            if (m_items.TryGetValue(row.itemId, out item))
            {
                CopyDefinition(row, item);
            }
            else
            {
                AddLiveItem(row);
            }
        }
    }

    private void OnCfgReload(string cfgName)
    {
        if (cfgName == CFG_NAME)
        {
            LoadConfig();
        }
    }

    private void AddLiveItem(Item item)
    {
        item.name = item.name ?? "";
        item.tag = item.tag ?? "";
        item.spriteName = item.spriteName ?? "";
        item.description = item.description ?? "";
        item.Count = PlayerUtils.GetInt(KEY_COUNT + item.itemId, item.startCount);
        item.Level = PlayerUtils.GetInt(KEY_LEVEL + item.itemId, item.startLevel);
        m_items[item.itemId] = item;
    }

    private static void CopyDefinition(Item from, Item to)
    {
        to.itemId = from.itemId;
        to.name = from.name ?? "";
        to.tag = from.tag ?? "";
        to.spriteName = from.spriteName ?? "";
        to.description = from.description ?? "";
        to.price = from.price;
    }
}
