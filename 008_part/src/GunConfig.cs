/// <summary>
/// Default template for one gun; the per-level lists are comma-separated strings.
/// </summary>
public class GunConfig
{    
	/// <summary>
	/// 物品id
	/// </summary>
	public int ItemID = 1100;
    /// <summary>
    /// 枪的名字
    /// </summary>
    public string name = "黄金AK";
    /// <summary>
    /// No default value is set here.
    /// </summary>
    public string spriteName;
    /// <summary>
    /// 评级
    /// </summary>
    public string rank = "CC,B,BB,BBB,A,AA,AAA,S,SS,SSS";
    /// <summary>
    /// 购买花费，0为免费,大于0为购买，小于0为该武器为活动开启武器，目前暂无该方法购买武器
    /// </summary>
    public int unlockPayID = 0;
    /// <summary>
    /// 武器类型(0为主武器1为副武器)
    /// </summary>
    public int gunType = 0;
    /// <summary>
    /// 武器攻击伤害
    /// </summary>
    public string damage = "100,200,300,400,500,600,700,800,900,999";
    /// <summary>
    /// 武器射速
    /// </summary>
    public string firingRate = "110,120,130,140,150,160,170,180,190,200";
    /// <summary>
    /// 武器暴击
    /// </summary>
    public string CRI = "100,200,300,400,500,600,700,800,900,999";
    /// <summary>
    /// 武器升级后等级
    /// </summary>
    public string upgradeTimes = "1,2,3,4,1,5,5,5,5";
    public string upgradePayID = "0,1,2,3,4,5,6,7,8";
    /// <summary>
    /// 武器战力
    /// </summary>
    public string power = "800,1000,1200,1500,18000,2000,2200,2400,2600,2800";
    /// <summary>
    /// 玩家升级所需等级
    /// </summary>
    public string roleRankToUpgradeGun = "0,1,2,3,4,5,6,7,8";
    /// <summary>
    /// 武器要求角色等级才能装备
    /// </summary>
    public int roleRankToEquip = 0;
    /// <summary>
    /// 武器介绍
    /// </summary>
    public string introduce = "这是一把牛13的枪";
    /// <summary>
    /// 达到等级，界面会显示武器图片
    /// </summary>
    public int specifiedLevel = 6;
    /// <summary>
    /// 武器升到最大等级所需要的货币
    /// </summary>
    public int upgradeToMaxPayID = 9;
    /// <summary>
    /// 最高等级
    /// </summary>
    public int maxLevel = 10;

    public int upgradeToSpecifiedLevelPayID = 10;
    
    public int bulletID = 0;

    public int shootType = 0;
    /// <summary>
    /// Ten per-level values, one for each of the ten levels.
    /// </summary>
    public string shootSpeedGame = "0.25,0.23,0.2,0.18,0.15,0.13,0.10,0.08,0.05,0.05";
    public string magazineSize = "1,1,1,1,1,1,1,1,2,2";
    public string reloadTime = "0.8,0.8,0.8,0.8,0.8,0.8,0.8,0.5,0.5,0.5";
}
