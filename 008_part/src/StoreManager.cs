/*
 * Keeps the shop entries read from data/shopCfg through ReflectionUtils and serves them by index
 * or by item and quantity.
 */
using System.Collections.Generic;

public class StoreManager
{
	private const string m_stringFileName = "shopCfg";

    private static StoreManager s_instance;
    /// <summary>
    /// The first access builds the instance and loads the config, so reading happens at that point
    /// and only once.
    /// </summary>
    public static StoreManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new StoreManager();
                s_instance.init();
            }
            return s_instance;
        }
    }

	private List<StoreItemModel> m_listShoreItem;
	
    private void init()
    {
        LoadConfig();
    }

    private void LoadConfig()
    {
		m_listShoreItem = ReflectionUtils.ReadXmlTest_SerializeData<StoreItemModel>("data/" + m_stringFileName);
    }

	public int getCount()
	{
		return m_listShoreItem.Count;
	}

	public StoreItemModel getStoreItemByIndex(int index)
	{
		return m_listShoreItem[index];
	}
	
	/// <summary>
	/// Linear scan that returns the first entry whose count and itemId both match, or null when
	/// none does.
	/// </summary>
	public StoreItemModel GetStoreItemModelByItemAndNum(int itemID , int num)
	{
		for(int i = 0;i<m_listShoreItem.Count;i++)
		{
			if(m_listShoreItem[i].count == num && m_listShoreItem[i].itemId == itemID)
			{
				return m_listShoreItem[i];
			}
		}
		return null;
	}
}
