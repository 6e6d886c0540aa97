/*
 * Holds one online-reward tier from config: its wait in minutes, reward strings and double-reward
 * cost. anaylseData must run before getRewards or getDoubleRewards, since it parses each string
 * into a list of alternative bundles, and those getters return one bundle at random.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OnlineRewardData
{
    // 序号
    public int index;

    // 时间
    public int time;

    // 普通奖励
    public string rewards;

    // 双倍奖励
    public string doubleRewards;

    // 花费的道具ID
    public int costItemID;

    // 花费的数量
    public int costNumber;

    /// <summary>
    /// NonSerialized keeps the parsed lists out of serialization; they exist only after
    /// anaylseData.
    /// </summary>
    [NonSerialized]
    private List<List<Item>> onlineRewards = null;

    [NonSerialized]
    private List<List<Item>> onlineDoubleRewards = null;

    public void anaylseData()
    {
        onlineRewards = explainString(rewards);
        onlineDoubleRewards = explainString(doubleRewards);
    }

    public List<Item> getRewards()
    {
        // Random.Range with int bounds excludes the max, so every bundle index from 0 to Count-1
        // can be picked.
        return onlineRewards[UnityEngine.Random.Range(0, onlineRewards.Count)];
    }

    public List<Item> getDoubleRewards()
    {
        return onlineDoubleRewards[UnityEngine.Random.Range(0, onlineDoubleRewards.Count)];
    }

    private List<List<Item>> explainString(string rewards)
    {
        List<List<Item>> returnData = new List<List<Item>>();
        // "1_5,2_3#4_1" gives two bundles: {item 1 ×5, item 2 ×3} and {item 4 ×1}.
        foreach (string str in rewards.Split('#'))
        {
            List<Item> rewardItems = new List<Item>();
            foreach (string detailStr in str.Split(','))
            {
                int id = int.Parse(detailStr.Split('_')[0]);
                int num = int.Parse(detailStr.Split('_')[1]);
                rewardItems.Add(ItemManager.instance.CloneItem(id, num));
            }

            returnData.Add(rewardItems);
        }

        return returnData;
    }
}
