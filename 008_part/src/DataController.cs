using UnityEngine;

/// <summary>
/// The player's saved data and the settings the game server pushes for it: "RetreatPrice" as
/// "itemId_count" (none when unset) and "ShowFingerInButton" as 1 or 0.
/// </summary>
public class DataController
{
    private static DataController s_instance;

    public static DataController instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new DataController();
            }
            return s_instance;
        }
    }

    public void SaveGameData()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A detached Item whose itemId and Count are the currency and amount a retreat costs; null
    /// when the server sets no price.
    /// </summary>
    public Item GetRetreatPrice()
    {
        string[] price = GameHelper.GetStringParam("RetreatPrice", "").Split('_');
        int itemId;
        int count;
        if (price.Length != 2 || !int.TryParse(price[0], out itemId) || !int.TryParse(price[1], out count))
        {
            return null;
        }
        Item item = new Item();
        item.itemId = itemId;
        item.Count = count;
        return item;
    }

    public bool GetShowFingerInButton(bool defaultValue = false)
    {
        return GameHelper.GetIntParam("ShowFingerInButton", defaultValue ? 1 : 0) == 1;
    }
}
