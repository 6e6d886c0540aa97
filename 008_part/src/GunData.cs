using UnityEngine;
using System;

/// <summary>
/// Runtime gun data; per-level arrays are indexed by the owned item's Level - 1.
/// </summary>
public class GunData : IItemData
{
    //枪的id
    public int m_itemID;
    //枪的评级
    public string[] m_rank;
    /// <summary>
    /// 枪的名字
    /// </summary>
    public string m_name;
    /// <summary>
    /// 枪的战力
    /// </summary>
    public int[] m_power;
    /// <summary>
    /// 枪的介绍文字
    /// </summary>
    public string m_introduce;
    /// <summary>
    /// 用以装备枪的玩家最小等级
    /// </summary>
    public int m_roleRankToEquip;
    /// <summary>
    /// 枪的子弹攻击力
    /// </summary>
    public int[] m_damage;
    /// <summary>
    /// 枪的射速
    /// </summary>
    public int[] m_firingRate;
    /// <summary>
    /// 枪的暴击
    /// </summary>
    public int[] m_CRI;
    /// <summary>
    /// 枪的升级后等级
    /// </summary>
    public int[] m_upgradeTimes;
    /// <summary>
    /// 枪的升级所需要的玩家等级
    /// </summary>
    public int[] m_roleRankToUpgradeGun;
    /// <summary>
    /// 枪的升级所需要的货币
    /// </summary>
    public int[] m_upgradePayID;
    /// <summary>
    /// 枪的特定等级
    /// </summary>
    public int m_spcifiedLevel;
    public int m_upgradeToSpecifideLevelPayID;
    /// <summary>
    /// 枪的最大等级
    /// </summary>
    public int m_maxLevel;
    /// <summary>
    /// 枪购买所需要的货币
    /// </summary>
    public int m_unlockPayID;
    /// <summary>
    /// 枪升到最大等级所需要的货币
    /// </summary>
    public int m_upgradeToMaxPayID;
    /// <summary>
    /// 枪的类型，主武器/副武器0为主武器1为副武器
    /// </summary>
    public int m_gunType=0;

    public int m_shootType;
    public float[] m_shootSpeed;
    public int[] m_magazineSize;
    public float[] m_reloadTime;

    public string[] m_spriteName;
    public string CurrentSpriteName
    {
        get
        {
            // Uses the same level - 1 indexing as the stats.
            return m_spriteName[Iitem.Level - 1];
        }
    }
    public int m_bulletID;

    //枪在背包中的Item
    private Item _item;


    /// <summary>
    /// 子弹的伤害值
    /// </summary>
    /// <value>The damage.</value>
    public int Damage
    {
        get 
        {
            return m_damage[Iitem.Level-1];
        }
        
    }
    
    /// <summary>
    /// 射击射速
    /// </summary>
    /// <value>The firing rate.</value>
    public float FiringRate
    {
        get
        {
            // Reads m_shootSpeed, not m_firingRate, so the displayed firing rate and this value
            // come from different lists.
            return m_shootSpeed[Iitem.Level-1];
        }
    }
    
    
    /// <summary>
    /// 枪的暴击率
    /// </summary>
    /// <value>The CRI rate.</value>
    public float CRIRate
    {
        get
        {
            // A stored 250 gives 2.5.
            return m_CRI[Iitem.Level - 1] / 100f;

        }
    }

    //获取枪目前的阶数
    public int GetCurrentLevel()
    {
        // A gun that is not owned (count 0 or less) reports level 0 whatever its stored Level.
        return Iitem.Count <= 0 ? 0 : Iitem.Level;
    }

    public Item Iitem
    {
        get
        {
            // The object cast makes this a plain reference check, bypassing any overloaded ==; the
            // lookup runs once and is then cached.
            if ((object)_item == null)
            {
                _item = ItemManager.instance.GetItem(m_itemID);
            }
            return _item;
        }
    }

    public bool GetIsMaxLevel()
    {
        return Iitem.Level >= m_maxLevel;
    }

    public bool GetIsReachSpecifiedLevel()
    {
        return Iitem.Level >= m_spcifiedLevel;
    }

    /// <summary>
    /// 获取枪的攻击力倍率
    /// </summary>
    public float GetDamageRate(int degree)
    {
        // The degree is clamped to the last index, so with maxLevel 10 a degree of 12 reads index
        // 9; a damage of 300 gives a rate of 1.0. A negative degree is not clamped.
        return m_damage[Mathf.Min(degree, m_maxLevel - 1)]/300.0f;
    }

    public float GetFiringRate(int degree)
    {
        // Same clamping; a firing rate of 150 gives 0.5.
        return m_firingRate[Mathf.Min(degree, m_maxLevel - 1)] / 300.0f;
    }

    public float GetCriRate(int degree)
    {
        // Same clamping, divided by 38; a value of 380 gives 10.
        return m_CRI[Mathf.Min(degree, m_maxLevel - 1)] / 38.0f;
    }

    public bool GetIsUnlock()
    {
        // Owned means an item count above 0.
        return Iitem.Count > 0 ? true : false;
    }

}
