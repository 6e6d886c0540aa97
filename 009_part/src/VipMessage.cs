/*
 * Describes one VIP level as loaded from configuration and supplies it to the item and payment
 * interfaces: reward parsing, the bound equipment granted on purchase, and the pay configuration
 * id, which is the unlock value for every pay query.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class VipMessage : IItemData, IPayData
{
    public int level = 0;
    public int unlock;
    /// <summary>
    /// Comma-separated id_count pairs, so "1_2" means item id 1 with count 2.
    /// </summary>
    public string rewards = "1_2";

    public string vipName = "钻石VIP";
    public int additionId = 1;//VIP属性加成库编号

    public int bindItemId = 100;//绑定的装备id
    public int bindItemLevel = 1;//绑定的装备等级

    public int timeToRefresh = 100;

    public VipMessage()
    {
    }

    public List<Item> getRewards()
    {
        string[] tempStrs = rewards.Split(',');
        int count = tempStrs.Length;
        List<Item> items = new List<Item>();

        for (int i = 0; i < count; i++)
        {
            // Each entry needs an underscore, otherwise strs[1] is out of range; a number that
            // fails to parse becomes 0 through TryParse.
            string[] strs = tempStrs[i].Split('_');
            int itemId = -1;
            int tempCount = -1;
            int.TryParse(strs[0], out itemId);
            int.TryParse(strs[1], out tempCount);
            var item = ItemManager.instance.CloneItem(itemId, tempCount);
            items.Add(item);
        }
        return items;
    }

    Item _item;
    #region IItem接口的实现


    public Item Iitem
    {
        get
        {
            if (_item == null)
                _item = ItemManager.instance.GetItem(803);
            return _item;
        }
    }
    /// <summary>
    /// For BUY, grants the bound item if it is not held, raises it to bindItemLevel and shows a
    /// tip; other reasons do nothing.
    /// </summary>
    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.BUY:
                {
                    if (ItemManager.instance.GetItem(bindItemId).Count <= 0)
                    {
                        ItemManager.instance.AddItem(bindItemId, 1);
                    }
                    ItemManager.instance.UpgradeItemTo(bindItemId, bindItemLevel);

                    UIManager.instance.showAlertTip("恭喜您已经升级为：" + vipName + "\n\n" + "获得: " + ItemManager.instance.GetItem(bindItemId).name);
                    break;
                }
            default: break;
        }
    }

    public int getMaxLevel()
    {
        return 3;
    }

    public int getMinLevel()
    {
        return 1;
    }

    public int getPayConfigIDUnlock()
    {
        return unlock;
    }

    public int getPayConfigIDUpgradeByLevel(int level)
    {
        return unlock;
    }

    public int getPayConfigIDQuickReborn()
    {
        return unlock;
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return unlock;
    }

    /// <summary>
    /// True when this level is at or below the Count of the item returned by Iitem.
    /// </summary>
    public bool isGet()
    {
        return level <= this.Iitem.Count;
    }
    public int getRebornMaxCount()
    {
        return 0;
    }
    #endregion
}
