/*
 * GiftConfig is the XML row shape with defaults, and GiftData is its parsed form with gift
 * contents held as an int array.
 */
using UnityEngine;
using LanbeRa;

public class GiftConfig {
    public int itemID;
    public string iconName;
    public string tag = "gun";
    public int payID = 1;
    public string giftItem = "1107,1108";
    public string price = "3元";
}

public class GiftData : IItemData {

    public int m_itemID;
    public string m_tag;
    public int m_payID;
    public int[] m_giftItem;
    public string m_iconName;
    public string m_price;

    //---item/gun interface--
    private Item _item;

    public Item Iitem {
        get {
            // lazy get
            if (_item == null) {
                // A null lookup result is not cached, so the lookup repeats on the next read.
                _item = ItemManager.instance.GetItem(m_itemID);
            }
            return _item;
        }
    }
}
