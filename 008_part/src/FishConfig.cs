/*
 * Describes one fish type loaded from config and stores its per-item price and weight in player
 * storage. Storage keys are built from itemID, so two configs that share an itemID share a price
 * and a weight. Setting weight also notifies FishManager listeners.
 */
using UnityEngine;

public class FishConfig
{
	public int fishID;
	public int itemID = 1200;
    public float lengthMin = 40f;
    public float lengthMax = 50f;
    public float weightMin = 40f;
    public float weightMax = 50f;
	public int coinNumberShow;
	public int coinNumber;
	public int priceMin;
	public int priceMax;
    public int Quality;
	public string probabilityWithShipLevel;

	/// <summary>
	/// Reads a comma-separated list indexed by ship level. For example, "0.1,0.5,0.9" with level 1
	/// gives 0.5. An empty string, or an entry that does not parse, gives 0.
	/// </summary>
	public float getProbalityByShipLevel(int level)
	{
		if(!string.IsNullOrEmpty(probabilityWithShipLevel))
		{
			string[] tt = probabilityWithShipLevel.Split(new char[]{','});
			float probability;
			// Parsing uses the invariant culture, so the decimal point is always '.' whatever the
			// device locale is.
			if(float.TryParse(tt[level],System.Globalization.NumberStyles.Float|System.Globalization.NumberStyles.AllowThousands,System.Globalization.CultureInfo.InvariantCulture,out probability))
			{
				return probability;
			}
		}
		return 0;
	}

	public int getCurrentPrice()
	{
		// Returns priceMin until a price has been saved for this item.
		return PlayerUtils.GetInt("fish_price_"+itemID, priceMin);
	}

	public void setCurrentPrice(int price)
	{
		PlayerUtils.Save("fish_price_"+itemID, price);
	}

	public void setPreviousPrice(int price)
	{
		PlayerUtils.Save("fish_price_previous_"+itemID, price);
	}


	public int getPreviousPrice()
	{
		// Also falls back to priceMin, so before the first reroll the previous price equals the
		// current price.
		return PlayerUtils.GetInt("fish_price_previous_"+itemID, priceMin);
	}

	public float weight
	{
		set{
			// Saves first and then notifies, so listeners read the new value through the getter.
			PlayerUtils.Save("fish_weigh_"+itemID,value);
			FishManager.instance.upgradeWeight();
		}
		get{
			return PlayerUtils.GetFloat("fish_weigh_"+itemID,0f);
		}
	}

	Item _item;
	/// <summary>
	/// The item is looked up once and then cached. If the lookup returns null, it is tried again on
	/// the next access.
	/// </summary>
	public Item Iitem
	{
		get
		{
			if(_item == null)
			{
				_item = ItemManager.instance.GetItem(itemID);
			}
			return _item;
		}
	}

	public void init()
	{

	}
}
