/*
 * Holds one role's configuration as loaded from data. Init turns its comma-separated per-level
 * strings into lists, and per-level questions are answered by indexing those lists with the role
 * item's Level minus one. The role's inventory Item is fetched lazily from ItemManager and cached,
 * so ownership (Count) and Level come from the item store. dealSuccess applies a finished
 * purchase: unlocking grants the listed rewards, one role item and the target level, and every
 * handled unlock or upgrade also hands out the free items tied to that level's bonus and penalty
 * entries. Init must run before the Current* properties or the property lookups are used, and it
 * appends to the lists rather than replacing them.
 */
using System;
using System.Collections.Generic;
using UILib;
using UnityEngine;
using ZPStudio;

[Serializable]
public class RoleAttr : IItemData, IPayData, IComparable
{
    public int itemID;

    /// <summary>
    /// Cache for Iitem; stays null until the first access looks the item up by itemID.
    /// </summary>
    private Item _item;

    public int unlockPayConfigId = 0;

    public int quickUpgradePayConfigId = 0;

    /// <summary>
    /// Per-level values as comma-separated text; Init parses each into the matching list, where
    /// entry 0 belongs to level 1.
    /// </summary>
    public string coinAddRateStr;
    public string expAddRateStr;
    public string propTimeAddStr;
    public string reviveFreeTimesStr;
    public string itemUnlockRewardStr;
    public string shieldNumStr;
    public string armorStr;

    public string skinInfosStr = "";
    public string prefabName = "";

    public int showIndex;//人物的排序编号

    public int allStar = 1;

    public List<int> skinIds = new List<int>();

    public int minLevel = 1;

    public int maxLevel = 5;

    /// <summary>
    /// Comma-separated pay config ids, one per level, read by getUpgradePayConfigID with the level
    /// shifted to a zero-based index.
    /// </summary>
    public string upgradePayConfigIDs;

    public string skillInfoIdsStr = "";

    public List<int> skillInfoIds = new List<int>();

    /// <summary>
    /// Parsed into propertyInfos, which is laid out in blocks of maxLevel entries: block 0 holds
    /// the bonus entries and block 1 the penalty entries used by addFreeItem.
    /// </summary>
    public string propertyInfosStr = "";

    public List<int> propertyInfos = new List<int>();

    public List<float> coinAddRateList = new List<float>();
    public List<float> expAddRateList = new List<float>();
    public List<float> propTimeAddList = new List<float>();
    public List<int> reviveFreeTimesList = new List<int>();
    public List<int> itemUnlockRewardList = new List<int>();
    public List<int> shieldNumList = new List<int>();
    public List<int> armorList = new List<int>();
    public string power = "";
    public List<int> powerList = new List<int>();

    private static OnRoleSkinChangeEvent mOnSkinChangeEvent = new OnRoleSkinChangeEvent(-1, -1, -1);

    public List<int> ArmorList
    {
        get { return armorList; }
    }
    public List<int> ItemUnlockRewardList
    {
        get { return itemUnlockRewardList; }
    }

    public int CurrentArmor
    {
        // Level 1 reads element 0; a Level of 0, or a list shorter than Level, makes the List
        // indexer throw ArgumentOutOfRangeException.
        get { return this.ArmorList[Iitem.Level - 1]; }
    }

    public int CurrentShieldNum
    {
        get { return shieldNumList[Iitem.Level - 1]; }
    }
    public float CurretnCoinAddRate
    {
        get { return coinAddRateList[Iitem.Level - 1]; }
    }

    public float CurrentExpAddRate
    {
        get { return expAddRateList[Iitem.Level - 1]; }
    }

    public float CurrentPropTimeAdd
    {
        get { return propTimeAddList[Iitem.Level - 1]; }
    }

    public int CurrentReviveFreeTimes
    {
        get { return reviveFreeTimesList[Iitem.Level - 1]; }
    }

    public int GetUpgradeTimesLeft()
    {
        // For example maxLevel 5 and Level 2 give 3; the result goes negative if Level exceeds
        // maxLevel.
        return getMaxLevel() - Iitem.Level;
    }

    public bool GetIsMaxLevel()
    {
        // Uses >= so a level above maxLevel also counts as maxed.
        return Iitem.Level >= maxLevel;
    }

    public bool GetIsUnlock()
    {
        return Iitem.Count > 0 ? true : false;
    }

    public int getPropertyInfoIDByLevel(int level, int index)
    {
        // level is zero-based and index picks the block: with maxLevel 5, level 2 and index 1 read
        // element 2 + 1 * 5 = 7.
        return propertyInfos[level + index * maxLevel];
    }

    public string gradeSpriteName = "";//品阶图片名称

    public string smallLogo = "";//图片

    public string bloods = "1,2,3,4,5";

    public int getBlood(int level)
    {
        // level is used directly as a zero-based index into bloods, so with the default list level
        // 0 gives 1 and level 4 gives 5; larger levels clamp to the last entry.
        return getIntFromString(bloods, level);
    }

    public int getUpgradePayConfigID(int level)
    {
        // Converts the one-based level to a zero-based index, so level 1 reads the first entry.
        level--;
        return getIntFromString(upgradePayConfigIDs, level);
    }

    /// <summary>
    /// Splits st on commas and parses the entry at level, clamped to the last one: "10,20,30" with
    /// level 7 reads index 2 and returns 30. A null or empty string, or an entry that is not an
    /// integer, returns 0.
    /// </summary>
    int getIntFromString(string st, int level)
    {
        if (!string.IsNullOrEmpty(st))
        {
            string[] strList = st.Split(',');
            int intTemp;
            if (int.TryParse(strList[Mathf.Min(strList.Length - 1, level)], out intTemp))
            {
                return intTemp;
            }
        }
        return 0;
    }

    public void Init()
    {
        //将字符串的 装扮信息  转换成int列表
        if (!string.IsNullOrEmpty(this.skinInfosStr))
        {
            string[] strSkinInfos = this.skinInfosStr.Split(new char[] { ',' });
            int count = strSkinInfos.Length;
            int num;
            for (int i = 0; i < count; i++)
            {
                // A bad entry is logged and skipped, so every later id moves down one position in
                // skinIds.
                if (int.TryParse(strSkinInfos[i], out num))
                {
                    this.skinIds.Add(num);
                }
                else
                {
                    ZPStudio.Logger.Error("解析装扮信息出错");
                }
            }
        }

        if (!string.IsNullOrEmpty(this.skillInfoIdsStr))
        {
            string[] strSkillInfos = this.skillInfoIdsStr.Split(new char[] { ',' });
            int count = strSkillInfos.Length;
            int num;
            for (int i = 0; i < count; i++)
            {
                if (int.TryParse(strSkillInfos[i], out num))
                {
                    this.skillInfoIds.Add(num);
                }
                else
                {
                    ZPStudio.Logger.Error("解析技能信息出错");
                }
            }
        }

        if (!string.IsNullOrEmpty(this.propertyInfosStr))
        {
            string[] strPropertyInfos = this.propertyInfosStr.Split(new char[] { ',' });
            int count = strPropertyInfos.Length;
            int num;
            for (int i = 0; i < count; i++)
            {
                if (int.TryParse(strPropertyInfos[i], out num))
                {
                    // A skipped entry shifts every later id, which changes the block layout read
                    // by getPropertyInfoIDByLevel.
                    this.propertyInfos.Add(num);
                }
                else
                {
                    ZPStudio.Logger.Error("解析技能信息出错");
                }
            }
        }

        if (!string.IsNullOrEmpty(power))
        {
            string[] st = power.Split(',');
            for (int i = 0; i < st.Length; i++)
            {
                // int.Parse throws FormatException on a non-numeric entry, unlike the TryParse
                // loops above, so one bad value aborts the rest of Init.
                powerList.Add(int.Parse(st[i]));
            }
        }

        if (!string.IsNullOrEmpty(coinAddRateStr))
        {
            string[] strArr = coinAddRateStr.Split(',');
            for (int i = 0; i < strArr.Length; i++)
            {
                // Invariant culture makes "1.5" parse the same on devices whose locale uses a
                // comma as decimal separator.
                coinAddRateList.Add(float.Parse(strArr[i], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        if (!string.IsNullOrEmpty(expAddRateStr))
        {
            string[] strArr = expAddRateStr.Split(',');
            for (int i = 0; i < strArr.Length; i++)
            {
                expAddRateList.Add(float.Parse(strArr[i], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        if (!string.IsNullOrEmpty(propTimeAddStr))
        {
            string[] strArr = propTimeAddStr.Split(',');
            for (int i = 0; i < strArr.Length; i++)
            {
                propTimeAddList.Add(float.Parse(strArr[i], System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        if (!string.IsNullOrEmpty(reviveFreeTimesStr))
        {
            string[] strArr = reviveFreeTimesStr.Split(',');
            for (int i = 0; i < strArr.Length; i++)
            {
                reviveFreeTimesList.Add(int.Parse(strArr[i]));
            }
        }

        if (!string.IsNullOrEmpty(itemUnlockRewardStr))
        {
            // The resulting list is read by AddReward as consecutive item id and count pairs.
            int[] strGunPropAddLevel = GameHelper.AnalysisInt_IntStringToIntArr(itemUnlockRewardStr.Split(','));
            for (int i = 0; i < strGunPropAddLevel.Length; i++)
            {
                itemUnlockRewardList.Add(strGunPropAddLevel[i]);
            }
        }
        if (!string.IsNullOrEmpty(shieldNumStr))
        {
            int[] strGunPropAddLevel = GameHelper.StringArrToIntArr(shieldNumStr.Split(','));
            for (int i = 0; i < strGunPropAddLevel.Length; i++)
            {
                shieldNumList.Add(strGunPropAddLevel[i]);
            }
        }
        if (!string.IsNullOrEmpty(armorStr))
        {
            int[] strGunPropAddLevel = GameHelper.StringArrToIntArr(armorStr.Split(','));
            for (int i = 0; i < strGunPropAddLevel.Length; i++)
            {
                armorList.Add(strGunPropAddLevel[i]);
            }
        }

    }

    /// <summary>
    /// Sorts ascending by showIndex: showIndex 3 against 5 returns -2, so this role comes first.
    /// Any argument that is not a RoleAttr gets -1, which also places this role first.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj.GetType().Equals(typeof(RoleAttr)))
        {
            RoleAttr attrObj = (RoleAttr)obj;
            return this.showIndex - attrObj.showIndex;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Looks the item up once through ItemManager and reuses it on later reads; this cached
    /// reference is where Level and Count come from.
    /// </summary>
    public Item Iitem
    {
        get
        {
            if (_item == null)
            {
                _item = ItemManager.instance.GetItem(itemID);
            }
            return _item;
        }
    }
    /// <summary>
    /// toLevel is one-based; each handled case sets the item to that level before addFreeItem reads
    /// the matching property entries for it.
    /// </summary>
    public void dealSuccess(DealReason reason, int toLevel)
    {
        switch (reason)
        {
            case DealReason.unlock://解锁
                AddReward();
                GameHelper.AddItemTo(ItemManager.instance, itemID, 1);
                ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                UIManager.instance.showAlertTip("恭喜您解锁 " + Iitem.name);
                addFreeItem(toLevel);//赠送装备/宠物
                break;
            case DealReason.upgrade:
                ItemManager.instance.UpgradeItemTo(itemID, toLevel);
                addFreeItem(toLevel);//赠送装备/宠物
                break;
            case DealReason.quickUpgrade:
                ItemManager.instance.UpgradeItemTo(itemID, toLevel); 
                addFreeItem(toLevel);//赠送装备/宠物
                break;
            default:
                break;
        }
    }
    public void AddReward()
    {
        // Walks the reward list two entries at a time as (item id, count); an odd trailing entry
        // is ignored because of Count / 2. Example: [5, 100, 7, 1] adds 100 of item 5 and 1 of
        // item 7.
        for (int i = 0; i < ItemUnlockRewardList.Count / 2; i++)
        {
            ItemManager.instance.AddItem(itemUnlockRewardList[2 * i], itemUnlockRewardList[2 * i + 1]);
            Item item = ItemManager.instance.GetItem(ItemUnlockRewardList[2 * i]);
            // A reward tagged gun that the player now owns becomes the main weapon; with several
            // such guns the last one in the list wins.
            if (item.Count > 0 && item.tag == "gun")
            {
                GunManager.instance.SetMainWeaponItemID(item.itemId);
            }
        }
    }

    private void addFreeItem(int level)
    {
        // level arrives one-based and is turned into the zero-based row; index 0 picks the bonus
        // entry and index 1 the penalty entry.
        AdditionItem addItem = AdditionManager.instance.GetAddition(getPropertyInfoIDByLevel(level - 1, 0));
        AdditionItem reduceItem = AdditionManager.instance.GetAddition(getPropertyInfoIDByLevel(level - 1, 1));

        // A freeItemID of -1 means no free item; otherwise one copy is given only when the player
        // holds none, so repeated upgrades do not stack copies.
        if (addItem.freeItemID != -1)//加成属性免费提供1个该物品
        {
            if (ItemManager.instance.GetItem(addItem.freeItemID).Count <= 0)
            {
                ItemManager.instance.AddItem(addItem.freeItemID, 1);
            }
        }

        if (reduceItem.freeItemID != -1)//惩罚属性免费提供1个该物品
        {
            if (ItemManager.instance.GetItem(reduceItem.freeItemID).Count <= 0)
            {
                ItemManager.instance.AddItem(reduceItem.freeItemID, 1);
            }
        }
    }

    #region PayConfig相关

    public int getPayConfigIDUnlock()
    {
        return unlockPayConfigId;
    }

    /// <summary>
    /// Takes the same one-based level as getUpgradePayConfigID.
    /// </summary>
    public int getPayConfigIDUpgradeByLevel(int level)
    {
        return getUpgradePayConfigID(level);
    }

    public int getPayConfigIDQuickUpgrade()
    {
        return quickUpgradePayConfigId;
    }

    public int getMaxLevel()
    {
        return this.maxLevel;
    }

    public int getMinLevel()
    {
        return this.minLevel;
    }

    public bool isGet()
    {
        // Same test as GetIsUnlock: owned means a count above zero.
        return Iitem.Count > 0;
    }


    public int getRebornMaxCount()
    {
        return 0;
    }

    public int getPayConfigIDQuickReborn()
    {
        throw new NotImplementedException();
    }
    #endregion

}
