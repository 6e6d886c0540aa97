/*
 * Runtime pet data whose level-indexed arrays are read using the level of an inventory item, which
 * is fetched lazily from ItemManager by m_itemID and then cached. The properties index with level
 * minus one, so level 1 reads entry 0. The Get…Rate methods instead take a degree, clamp it to
 * m_maxLevel minus one and divide by a fixed constant to give a ratio. A count of zero or less
 * marks the pet as locked, and GetCurrentLevel then reports 0.
 */
using UnityEngine;
using System;
using Howin;

public class PetData : IItemData
{

    public int BulletID
    {
        get { return m_bulletID; }
    }

    public float Damage
    {
        get { return m_damageGame[Iitem.Level - 1]; }
    }

    /// <summary>
    /// 发射速度 攻击宠物
    /// </summary>
    public float FiringRate
    {
        get { return m_shoootSpeed[Iitem.Level - 1]; }
    }
    /// <summary>
    /// 攻击宠物的存在时间
    /// </summary>
    public float ExistTime
    {
        get { return m_existTime[Iitem.Level - 1]; }
    }
    public float CDTime
    {
        get { return m_coolDown[Iitem.Level - 1]; }
    }
    public string CurrentSpriteName
    {
        get { return m_spriteName[Iitem.Level - 1]; }
    }
    public string m_name;
    public int m_itemID = 0;
    public int[] m_power;

    public string[] m_rank;

    public int[] m_damage;

    public int[] m_firingRate;

    public int[] m_coolDown;

    public int[] m_upgradeTimes;

    public int[] m_upgradePayID;

    public string m_introduce;

    public int m_specifiedLevel = 6;

    public int m_maxLevel = 10;

    public int m_upgradeToSpecifiedLevelPayID;

    public int m_upgradeToMaxLevelPayID;

    public int m_unlockPayID;

    public float[] m_shoootSpeed;

    public float[] m_existTime;

    public float[] m_damageGame;

    public string[] m_spriteName;

    private Item m_item;

    public int m_bulletID;

    public int GetCurrentLevel()
    {
        return Iitem.Count <= 0 ? 0 : Iitem.Level;
    }

    public Item Iitem
    {
        get
        {
            // The item is looked up only once, so m_itemID must be set before the first access;
            // later changes to it are ignored.
            if (m_item == null)
            {
                m_item = ItemManager.instance.GetItem(m_itemID);
            }
            return m_item;
        }
    }

    public bool GetIsUnlock()
    {

        return Iitem.Count > 0;
    }

    public bool GetIsMaxLevel()
    {
        return Iitem.Level >= m_maxLevel;
    }

    public float GetDamageRate(int degreee)
    {
        // For example, degree 12 with a max level of 10 reads index 9, and a stored value of 999
        // gives about 3.33.
        return m_damage[Mathf.Min(degreee, m_maxLevel - 1)] / 300f;
    }
    public float GetFiringRate(int degreee)
    {
        return m_firingRate[Mathf.Min(degreee, m_maxLevel - 1)] / 300f;
    }
    public float GetExisitTimeRate(int degreee)
    {
        return m_existTime[Mathf.Min(degreee, m_maxLevel - 1)] / 53f;
    }

}
