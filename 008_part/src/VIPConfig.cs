/*
 * Public VIP settings with default values, holding no logic of its own.
 */
using UnityEngine;

public class VIPConfig
{
    //VIP的itemID
    public int itemID = 803;

    //VIP的payID
    public int payID = 0;

    public int presentID = 1108;
    //vip的金币掉落增加百分比
    public int coinAddRate = 30;

    //vip的经验增加百分比
    public int expAddRate = 30;

    //vip的死亡后可免费复活次数 初期是3次
    public int freeReviveTimes = 3;
}
