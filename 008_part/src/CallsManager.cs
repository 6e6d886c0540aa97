/*
 * Provides a lazily created single instance. Its constructor loads red-paper reward entries from
 * "data/redpaperAttrs", keyed by ID. The reward picker filters those entries against the player's
 * items from ItemManager and trims the survivors to a random three. The balloon progress flags and
 * the reserve count are stored through PlayerUtils integer keys, where 1 means true.
 */
using UnityEngine;
using System.Collections.Generic;

public class CallsManager
{
	private static CallsManager _instance;
	private int m_countryID;
	private int m_accessID = 0;
	private const string c_calls_attrs_name = "callsItemsAttrs";
	private const string c_redPaper_attrs_name = "redpaperAttrs";
	private const string c_redPaperDistance_attrs_name = "redpaperDistanceAttrs";
	private Dictionary<int, CallsItem> m_dicCallsItems = new Dictionary<int, CallsItem>();
	private Dictionary<int, RedPaperItem> m_dicRedPaperItems = new Dictionary<int, RedPaperItem>();
	private Dictionary<int, RedPaperDistance> m_dicRedPaperDistance = new Dictionary<int, RedPaperDistance>();
	private CallsManager()
	{
		foreach (RedPaperItem item in ReflectionUtils.ReadXmlTest_SerializeData<RedPaperItem>("data/" + c_redPaper_attrs_name))
		{
			m_dicRedPaperItems.Add(item.ID, item);
		}
	}

	public static CallsManager instance
	{
		get
		{
			if (_instance == null)
				_instance = new CallsManager();
			return _instance;
		}
	}

	/// <summary>
	/// Skips a reward whose item is tagged role, rider, pet or equipment when the player already
	/// owns one. count receives the number of eligible rewards before trimming.
	/// </summary>
	public List<RedPaperItem> getRandomRedPaperReward(int price, ref int count)
	{
		List<RedPaperItem> ltItem = new List<RedPaperItem>();
		Dictionary<int, RedPaperItem>.KeyCollection keys = m_dicRedPaperItems.Keys;
		int key = 0;
		foreach (var v in keys)
		{
			key = v;
			RedPaperItem redPaperItem = m_dicRedPaperItems[key];
			Item item = ItemManager.instance.GetItem(redPaperItem.rewardID);
			if (item.tag == "role" || item.tag == "rider" || item.tag == "pet" || item.tag == "equipment")
			{
				if(item.Count > 0)
					continue;
			}
			ltItem.Add(redPaperItem);
		}

		count = ltItem.Count;

		{
			// Removes random entries until three remain, keeping the survivors' order. Lists of
			// three or fewer come back whole.
			while (ltItem.Count > 3)
			{
				ltItem.RemoveAt(UnityEngine.Random.Range(0, ltItem.Count));
			}
			return ltItem;
		}
	}

	public int getCountryID()
	{
		return m_countryID;
	}

	public bool getBollonProgress(int i)
	{
		if (i == 1)
		{
			// Flag 1 appends the current long date string to its key, so it reads as false again
			// each new day. Other flags persist.
			return PlayerUtils.GetInt("ballonPackageUI" + i + System.DateTime.Now.ToLongDateString(), 0) == 1;
		}
		return PlayerUtils.GetInt("ballonPackageUI" + i, 0) == 1;
	}

	public void setBollonProgress(int i, bool data)
	{
		if (i == 1)
		{
			PlayerUtils.Save("ballonPackageUI" + i + System.DateTime.Now.ToLongDateString(), data ? 1 : 0);
		}
		else
			PlayerUtils.Save("ballonPackageUI" + i, data ? 1 : 0);
	}

	/// <summary>
	/// Is true only when flags 0 and 1 are set and all three package checks pass.
	/// </summary>
	public bool getAllBollonProgress()
	{
		if (!getBollonProgress(0))
			return false;
		if (!getBollonProgress(1))
			return false;
		if (!isZXJPackage())
			return false;
		if (!isXAPackage())
			return false;
		if (!isLXEPackage())
			return false;
		return true;
	}

	public bool isZXJPackage()
	{
		// Every listed item must have a nonzero count. The first item with a count of zero returns
		// false.
		int[] Items = { 103, 930, 853 };
		int id = 0;
		Item item;
		foreach (int i in Items)
		{
			id = i;
			item = ItemManager.instance.GetItem(id);
			if (item.Count == 0)
				return false;
		}

		return true;
	}

	public int getZXJPackage()
	{
		return 122;
	}

	public bool isXAPackage()
	{
		// True when the player has at least one of item 100.
		Item item = ItemManager.instance.GetItem(100);
		return item.Count > 0;
	}

	public bool isLXEPackage()
	{
		Item item = ItemManager.instance.GetItem(100);
		return item.Count > 0;
	}

	public int getCallsReserveCount()
	{
		return PlayerUtils.GetInt("calls_reserve_count", 0);
	}

	public void setCallReserveCount(int i)
	{
		PlayerUtils.Save("calls_reserve_count", i);
	}
}
