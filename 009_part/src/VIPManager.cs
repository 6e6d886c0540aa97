/*
 * Keeps VIP level configurations, loaded once into a dictionary keyed by level, and answers VIP
 * queries by combining them with the Vip item's Count, which is read from ItemManager at each call
 * as the current level. Daily reward-collection flags and a daily resurrection counter live in
 * PlayerUtils under keys built from the local year, month and day without zero padding.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 游戏vip功能模块的数据处理类
/// </summary>
public class VIPManager
{
    const string CFG_NAME = "VipCfg";

    public static VIPInf mInf;

    private static Dictionary<int, VipMessage> messages = new Dictionary<int, VipMessage>();

    /// <summary>
    /// Runs once before first use; a later entry with the same level overwrites an earlier one, so
    /// messages.Count counts distinct levels.
    /// </summary>
    static VIPManager()
    {
        List<VipMessage> list = new List<VipMessage>();
        FileUtil.loadConfig<List<VipMessage>>(CFG_NAME, ref list, null);
        foreach (VipMessage message in list)
        {
            messages[message.level] = message;
        }
    }

    /// <summary>
    /// A negative level means the player's current one, so a Vip count of 0 maps to 1 and a count
    /// of 2 stays 2; an unknown level returns null.
    /// </summary>
    public static VipMessage getMessage(int level = -1)
    {
        if (level < 0)
        {
            var item = ItemManager.instance.GetItem(ItemID.Vip);
            level = Math.Max(1, item.Count);
        }
        if (messages.ContainsKey(level))
        {
            return messages[level];
        }
        return null;
    }

    public static int getVipLevel()
    {
        var item = ItemManager.instance.GetItem(ItemID.Vip);
        return item.Count;
    }

    /// <summary>
    /// Picks the configuration to offer: level 1 for a non-VIP, the next level for a VIP while
    /// configs remain, otherwise null; with three configs and a count of 2 this returns level 3's
    /// message.
    /// </summary>
    public static VipMessage getBuyMessage()
    {
        var level = getVipLevel();
        VipMessage message = null;
        if (isVip())
        {
            if (hasNextLevel(level))
            {
                message = getMessage(level + 1);
            }
            else
            {
                message = null;
            }
        }
        else
        {
            message = getMessage(1);
        }
        return message;
    }

    public static bool isVip()
    {
        var item = ItemManager.instance.GetItem(ItemID.Vip);
        return item.Count > 0;
    }

    public static bool hasNextLevel(int level)
    {
        var item = ItemManager.instance.GetItem(ItemID.Vip);
        return messages.Count > item.Count;
    }

    public static int getMaxLevel()
    {
        return messages.Count;
    }

    public static bool isTodayHasCollected(int level)
    {
        var time = DateTime.Now;
        var date = time.Year + "_" + time.Month + "_" + time.Day;
        var count = PlayerUtils.GetInt("collection_vip_reward_" + date + "_" + level);
        return count > 0;
    }

    public static void setTodayHasCollected(int level, bool isCollection)
    {
        var time = DateTime.Now;
        var date = time.Year + "_" + time.Month + "_" + time.Day;
        PlayerUtils.Save("collection_vip_reward_" + date + "_" + level, isCollection ? 1 : 0);
    }

    /// <summary>
    /// 判断能否有复活次数，包括免费的
    /// </summary>
    public static bool canResurrect()
    {
        Item item = ItemManager.instance.GetItem(ItemID.Vip);

        if (item.Count > 0)
        {
            var time = DateTime.Now;
            var date = time.Year + "_" + time.Month + "_" + time.Day;
            // The counter key is the bare date string, the same one AddResurrectd increments, and
            // it is compared with the Vip item's Level.
            var count = PlayerUtils.GetInt(date);

            if (count < item.Level)
            {
                return true;
            }
        }
        return false;
    }

    public static void AddResurrectd()
    {
        var time = DateTime.Now;
        var date = time.Year + "_" + time.Month + "_" + time.Day;
        var count = PlayerUtils.GetInt(date);
        PlayerUtils.Save(date, count + 1);
    }
}
