/*
 * Serializable record of a prop page's ids, flags, prices, description, message text and item
 * list.
 */
using System.Collections.Generic;

[System.Serializable]
public class PropPageConfig
{
	public int id = 0;
	public int levelId = 0;
	public int isPush = 0;
	public string message = "1_10,2_10,32_1";
	public int type = 0;
	public int payConfigItem = 0;
	public int useConfigPrice = 1;
	public string desc;
	public List<Item> items = new List<Item> ();
}
