/*
 * Lazily builds a single FishManager that loads fish configs from the "data/FishAttr" XML and
 * indexes them by itemID. It rerolls persisted fish prices, relays weight-change notifications to
 * registered callbacks, and groups caught FishData records by item id.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishManager
{
	const string c_pathFilename = "FishAttr";
	private static FishManager s_instance;

	public static FishManager instance {
		get{
			if(s_instance == null)
			{
				s_instance = new FishManager();
				// init runs before the instance is returned, so callers always see loaded configs.
				s_instance.init();
			}
			return s_instance;
		}
	}

	CallBack_Void m_callback;

	/// <summary>
	/// Called from FishConfig's weight setter. It invokes every callback combined through
	/// addListener.
	/// </summary>
	public void upgradeWeight()
	{
		if(m_callback != null)
		{
			m_callback();
		}
	}

	public void addListener(CallBack_Void callback)
	{
		this.m_callback = (CallBack_Void)System.Delegate.Combine(m_callback, callback);
	}

	public void removeListener(CallBack_Void callback)
	{
		this.m_callback = (CallBack_Void)System.Delegate.Remove(m_callback, callback);
	}


	Dictionary<int, FishConfig> m_dictFish = new  Dictionary<int, FishConfig>();
	public Dictionary<int, List<FishData>> m_dictFishData = new Dictionary<int, List<FishData>>();
	public FishManager()
	{
	}

	void init()
	{
		LoadConfig();
	}
	
	void LoadConfig()
	{
		m_dictFish.Clear();
		List<FishConfig> configs = ReflectionUtils.ReadXmlTest_SerializeData<FishConfig>("data/" + c_pathFilename);
		
		foreach(FishConfig config in configs)
		{
			config.init();
			// Dictionary.Add throws if two configs share an itemID.
			m_dictFish.Add(config.itemID, config);
		}

	}

	public FishConfig getFishConfigByItemID(int id)
	{
		if(m_dictFish.ContainsKey(id))
		{
			return m_dictFish[id];
		}
		else
			return null;
	}

	/// <summary>
	/// Linear scan that returns the first config with a matching fishID, or null if none matches.
	/// </summary>
	public FishConfig getFishConfigByFishID(int id)
	{
		foreach(KeyValuePair<int, FishConfig> kv in m_dictFish)
		{
			if(kv.Value.fishID == id)
				return kv.Value;
		}
		return null;
	}

	public List<FishConfig> getFishConfigList()
	{
		List<FishConfig> res = new List<FishConfig>();
		foreach(KeyValuePair<int, FishConfig> kv in m_dictFish)
		{
			res.Add(kv.Value);
		}
		return res;
	}

	/// <summary>
	/// 随机生成新的鱼价格
	/// </summary>
	public void randomFishPrice()
	{
		foreach(KeyValuePair<int, FishConfig> kv in m_dictFish)
		{
			// The current price is copied to previous before the new one is drawn. Random.Range
			// with int arguments excludes priceMax, so the new price lies between priceMin and
			// priceMax - 1.
			kv.Value.setPreviousPrice(kv.Value.getCurrentPrice());
			kv.Value.setCurrentPrice(Random.Range(kv.Value.priceMin, kv.Value.priceMax));
		}
	}

	public Dictionary<int, List<FishData>> getFishDataData()
	{
		return m_dictFishData;
	}

	public void addFishData(int index)
	{
		// Index 1 maps to item 1200, index 2 to 1201, and so on.
		int fishitemID = 1200+index-1;

		FishData fs = new FishData();
		fs.init(fishitemID);

		if(!m_dictFishData.ContainsKey(fishitemID))
		{
			m_dictFishData.Add(fishitemID, new List<FishData>());
		}

		m_dictFishData[fishitemID].Add(fs);
	}
}
