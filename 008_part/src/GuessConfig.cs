/*
 * Serializable record describing one guess entry: the item and amount it uses, its reward item, an
 * image path, and string fields for chances and several flags.
 */
using System;
[Serializable]
public class GuessConfig
{
    public int id;
    public int use_itemid;
    public int use_itemnum;
    public int rewarditem_id;
    public string imagepath = "";
    public string chances = "";
    public string fromserver = "";
    public int competition_version = 0;
    public int continue_itemid=0;
    public int coutinue_itemnum = 0;
    public string ifsavestars = "";
    public string ifsingle = "";
}
