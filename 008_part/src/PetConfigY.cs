/*
 * Default pet configuration that stores per-level values as comma-separated strings, one entry per
 * level, alongside pay identifiers for unlocking and upgrading. Each per-level list has ten
 * entries, matching maxLevel of 10, while upgradeTimes and upgradePayID have nine entries, one
 * fewer than the level count.
 */
using UnityEngine;
using Howin;

public class PetConfigY
{
    public int itemID = 31;
    public string name = "xiaoxin";
    public int bulletID;

    public string rank = "C,B,BB,BBB,A,AA,AAA,S,SS,SSS";

    public string power = "100,200,300,400,500,600,700,800,900,999";

    public string damage = "100,200,300,400,500,600,700,800,900,999";

    public string firingRate = "200,300,400,500,600,700,800,900,950,999";

    public string coolDown = "100,200,300,400,500,600,700,800,900,999";

    public string upgradeTimes = "1,2,3,4,1,5,5,5,5";

    public string upgradePayID = "0,1,2,3,4,5,6,7,8";

    public string introduce = "这是一只牛13的宠物";

    public int specifiedLevel = 6;//指定等级

    public int maxLevel = 10;//最大等级

    public int upgradeToSpecifiedLevelPayID = 9;//解锁指定等级的payID

    public int upgradeToMaxLevelPayID = 10;//解锁最大等级的payID

    public int unlockPayID = 11;//解锁payID

    /// <summary>
    /// The values fall from 0.32 to 0.1 as the level rises.
    /// </summary>
    public string shootSpeed = "0.32,0.3,0.28,0.25,0.23,0.2,0.18,0.15,0.13,0.1";//发射速度（射击宠物）

    public string existTime = "6,7,8,9,10,11,12,13,14,15";//攻击宠物的存在时间

    public string damageGame = "50,60,70,80,90,100,110,120,130,140";//宠物的伤害力

    public string spriteName = "b0,b1,b2,b3,b4,b5,b6,b7,b8,b9";//读取特效的名字

}
