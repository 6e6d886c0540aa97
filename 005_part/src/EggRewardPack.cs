/*
 * Holds one reward pack: Parse fills items from the comma-separated content string, and getItems
 * returns that same list after shuffling it in place.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EggRewardPack
{
    public int itemId;
    public string content;
    public List<Item> items = new List<Item>();

	public EggRewardPack()
	{
	}

    public List<Item> getItems()
    {
        int count = items.Count;
        int rdmIdx1, rdmIdx2;
        Item itm1, itm2;
        // Ten random swaps, not a full shuffle; an empty list throws, because Random.Range(0, 0)
        // yields 0 and items[0] is read.
        for(int i=0;i<10;i++)
        {
            rdmIdx1 = Random.Range(0, count);
            rdmIdx2 = Random.Range(0, count);
            itm1 = items[rdmIdx1];
            itm2 = items[rdmIdx2];
            items[rdmIdx1] = itm2;
            items[rdmIdx2] = itm1;
        }
        return items;

    }

    /// <summary>
    /// Appends to items, so each call adds to what is already held.
    /// </summary>
    public void Parse()
    {
        string[] seps = content.Split(',');
        int max = seps.Length;
        string sep = "";
        string[] ret = null;
        int id = -1;
        int num = 0;
        int lv = 0;
        Item itm;
        for (int i = 0; i < max; ++i)
        {
            sep = seps[i];
            // Each entry is "id_num_level", e.g. "101_1_25" gives id 101, count 1, level 25.
            ret = sep.Split('_');
            if (int.TryParse(ret[0], out id))
            {
                // Non-numeric or non-positive ids are skipped; other entries need all three
                // fields.
                if (id > 0)
                {
                    int.TryParse(ret[1], out num);
                    itm =ItemManager.instance.CloneItem(id,num);
                    lv = 0;
                    int.TryParse(ret[2], out lv);
                    itm.Level = lv;
                    items.Add(itm);
                }
            }
        }
    }
}
