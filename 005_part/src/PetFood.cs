using UnityEngine;

[System.Serializable]
public class PetFood {
	
	public int m_Exp = 100;	// Exp that the pet will be got
	public string m_priceLess = "10_12";
	public string m_priceMore = "50_13"; 
	public int m_ItemId = 71; // Item id
	
	public int m_FoodId {
		// Derived from the item id, so the default item 71 gives food id 0 and item 73 gives 2.
		get { return this.m_ItemId - 71; }
	}
}
