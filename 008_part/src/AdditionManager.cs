/*
 * Computes the player's gameplay bonuses. It loads bonus entries from XML into a map keyed by id.
 * On each Calc call it gathers entry ids from the pet, ship, VIP, equipment and backpack, and sums
 * the entries into a fresh AdditionCount. Rate entries are percentages divided by 100, and numeric
 * entries are added as they are. Most Calc methods apply a result as value * (1 + rate) + numeric.
 * The singleton's constructor loads the config, so the map is filled before the first lookup.
 */
using System.Collections.Generic;
/// <summary>
/// Accumulator filled by ParseItem. Rate fields hold summed fractions: a config value of 20 becomes
/// 0.2. Numic fields hold raw sums, and bulletType and bulletEffect stay -1 unless some entry sets
/// them.
/// </summary>
public class AdditionCount
{
    //道具时间增加效果数值
    public float propTimeRateValue = 0f;
    //技能cd时间减少效果数值
    public float cdTimeRateValue = 0f;
    //积分效果数值
    public float scoreAddRateValue = 0f;
    //金币效果数值
    public float coinAddRateValue = 0f;
    //技能持续时间 - 效果数值
    public float skillDurationTimeRateValue = 0f;
    //技能CD -效果数值
    public float skillCDTimeRateValue = 0f;
    //掉率提升 - 效果数值
    public float dropAddRateValue = 0f;

    //BOOS伤害提升 - 效果数值
    public float bossHurtRateValue = 0f;

    //打死鱼获得额外奖励 - 效果数值
    public float rewardRateValue = 0f;

    //额外获得兑奖劵 - 效果数值
    public float letteryRateValue = 0f;

    //提升长效权限 - 效果数值
    public float privilegeRateValue = 0f;

    //复活数量
    public float resurrectionRateValue = 0f;

    //额外增加命中率
    public float hitAddRateValue = 0f;
    //额外增加掉落几率
    public float dropProbalityAddRateValue = 0f;

    //攻击力
    public float attackNumicValue = 0f;
    //攻击距离
    public float attackDistanceNumicValue = 0f;
    //攻击速度
    public float attackSpeedNumciValue = 0f;

    //道具时间增加效果数值 -- 数值
    public float propTimeNumicValue = 0f;
    //技能cd时间减少效果数值 -- 数值
    public float cdTimeNumicValue = 0f;
    //积分效果数值
    public float scoreAddNumicValue = 0f;
    //金币效果数值
    public float coinAddNumicValue = 0f;
    //技能持续时间 - 效果数值
    public float skillDurationTimeNumicValue = 0f;
    //技能CD -效果数值
    public float skillCDTimeNumicValue = 0f;

    //BOOS伤害提升 - 效果数值
    public float bossHurtNumicValue = 0f;

    //打死鱼获得额外奖励 - 效果数值
    public float rewardNumicValue = 0f;

    //额外获得兑奖劵 - 效果数值
    public float letteryNumicValue = 0f;

    //提升长效权限 - 效果数值
    public float privilegeNumicValue = 0f;

    //复活几率
    public float resurrectionNumicValue = 0f;

    //掉率提升 - 效果数值
    public float dropPrabalityAddNumicValue = 0f;
    //掉落数量提升 - 数值
    public float dropAddNumicValue = 0f;
    //额外增加命中率
    public float hitAddNumicValue = 0f;

    //技能持续时间 - 效果特殊处理
    public List<string> listSkillSpecial = new List<string>();

    //渔网消耗金币
    public float fishCostCoinValue = 0f;


    //炮弹速度
    public float bulletSpeeds = 0f;
    //炮弹数量
    public float bulletNumbers = 0f;
    //炮弹角度
    public float bulletAngles = 0f;
    //子弹类型
    public int bulletType = -1;
    //子弹效果
    public int bulletEffect = -1;
    //子弹轰炸时间间隔
    public float bulletInterval = 0f;
    //子弹轰击次数
    public float bulletCrazy = 0f;

    //暴击概率
    public float critAddRateValue = 0f;

	//自动射击
	public bool autoShoot = false;

    /// <summary>
    /// Summed from every entry's luckyAdd whatever its types are, and returned as is by
    /// CalcLuckyResult.
    /// </summary>
    public int luckyAdd = 0;

    //攻击力 - 效果数值
    public float attackRateValue = 0f;
    //攻击距离 - 效果数值
    public float attackDistanceRateValue = 0f;
    //攻击速度 - 效果数值
    public float attackSpeedRateValue = 0f;
}

/// <summary>
/// Singleton with a private constructor. Callers reach it through instance, and every Calc method
/// reads live game state through CalcCount.
/// </summary>
public class AdditionManager : VIPInf
{
    /// <summary>
    /// Loaded from the path "data/additionCfg".
    /// </summary>
    const string CFG_NAME = "additionCfg";
    private static AdditionManager _instance;

    /// <summary>
    /// Bonus entries by id. An id that is not present resolves to EmptyItem in GetAddition.
    /// </summary>
    private Dictionary<int, AdditionItem> itemMap = new Dictionary<int, AdditionItem>();

    /// <summary>
    /// Fallback for unknown ids, so GetAddition never returns null. Only the four listed types are
    /// set to NONE here, and the switches in ParseItem add nothing for a NONE entry.
    /// </summary>
    private AdditionItem EmptyItem = new AdditionItem()
    {
        id = -1,
        propTimeType = AdditionType.NONE,
        propCDTimeType = AdditionType.NONE,
        coinAddType = AdditionType.NONE,
        scoreAddType = AdditionType.NONE
    };

    //增益ID
    private List<int> additions = new List<int>();

    /// <summary>
    /// Private, so the only instance is the one created by the instance getter, which also triggers
    /// loadCfg.
    /// </summary>
    private AdditionManager()
    {
        loadCfg();
    }

    /// <summary>
    /// Created on first access.
    /// </summary>
    public static AdditionManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdditionManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// A null or empty read leaves itemMap unchanged. Otherwise the map is cleared and rebuilt,
    /// with Init run on each entry before it is stored. A repeated id makes Dictionary.Add throw
    /// partway through, leaving the map only partly filled.
    /// </summary>
    public void loadCfg()
    {
		List<AdditionItem> datas = ReflectionUtils.ReadXmlTest_SerializeData<AdditionItem>("data/"+CFG_NAME);

        if (datas != null && datas.Count > 0)
        {
            itemMap.Clear();
            int num = datas.Count;
            for (int i = 0; i < num; i++)
            {
                AdditionItem item = datas[i];
                item.Init();
                itemMap.Add(item.id,item);
            }
        }
    }

    public AdditionItem GetAddition(int additionId)
    {

        if (itemMap.ContainsKey(additionId))
        {
            return itemMap[additionId];
        }
        return EmptyItem;
    }

    public string GetAdditionDesc(int additionId)
    {
        // An unknown id gives EmptyItem's desc.
        return GetAddition(additionId).desc;
    }

    /**
     * 计算猎金积分增益效果
     * */
    public float CalcScoreResult(float score)
    {
        float ret = score;
        AdditionCount count = CalcCount();

        // The rate is applied before the flat bonus. With score 100, rates of 10 and 20, and a
        // numeric 5, the result is 100 * 1.3 + 5 = 135.
        ret *= (1 + count.scoreAddRateValue);
        ret += count.scoreAddNumicValue;
        return ret;
    }

    /**
     *计算奖金增益效果
     * */
    public float CalcRewardResult(float reward)
    {
        float ret = reward;
        AdditionCount count = CalcCount();

        ret *= (1 + count.rewardRateValue);
        ret += count.rewardNumicValue;

        return ret;
    }
    /**
    * 计算金币增益系数
    * */
    public float CalcCoinResult(float value)
    {
        float ret = value;
        AdditionCount count = CalcCount();

        ret *= (1 + count.coinAddRateValue);
        ret += count.coinAddNumicValue;
        return ret;
    }


    /**
     * 计算命中概率系数
     * */
    public float CalcHitPropbality()
    {
        float ret = 0f;
        AdditionCount count = CalcCount();
        // Only the rate part is used, returned as a fraction: a config value of 15 gives 0.15.
        // hitAddNumicValue is not read here.
        ret += count.hitAddRateValue;
        return ret; 
    }

    /**
   * 计算掉落概率系数
   * */
    public float CalcDropPrababityResult(float value)
    {
        float ret = value;
        AdditionCount count = CalcCount();
        // Turns the summed fraction back into percent points. A config value of 5 becomes 0.05 and
        // is added to value as 5.
        ret += count.dropProbalityAddRateValue * 100f;
        return ret;
    }

    /**
     * 计算幸运度
     * */
    public int CalcLuckyResult()
    {
        AdditionCount count = CalcCount();
        return count.luckyAdd;
    }

    /**
     * 计算全部增益
     * */
    public AdditionCount CalcAdditionCount()
    {
        // Uses every source, because all flags in CalcCount default to true.
        return CalcCount();
    }

    /**
     * 计算掉落数量系数
     * */
    public int CalcDropResult(int value)
    {
        float ret = value;
        AdditionCount count = CalcCount();
        // The result is truncated toward zero by the int cast. A value of 3 with rate 0.5 and
        // numeric 1 gives 5.5, which becomes 5.
        ret *= (1+count.dropAddRateValue);
        ret += count.dropAddNumicValue;
        return (int)ret;
    }
    /*
     *计算 世界杯权限相关系数
     */
    public float CalcPrivilegeResult()
    {
        AdditionCount count = CalcCount();
        // Only the numeric privilege total is returned, not the rate.
        return count.privilegeNumicValue;
    }

    /**
     * 计算技能增益结果
     * */
    public SkillV2 CalcSKillAddition(int skillId,int level = 0)
    {
        // -1 means no skill, and the caller gets null.
        if (skillId == -1) return null;
        SkillV2 skillItem = SkillConfigManager.getSkill(skillId);
        // initByLevel runs on the object from getSkill, and the bonuses below are added to its
        // Clone rather than to that object.
        skillItem.initByLevel(level);

        SkillV2 ret = skillItem.Clone();

        AdditionCount count = CalcCount();

        ret.add_count(count);

        return ret;
    }

    /// <summary>
    /// Builds the entry list in a fixed order: pet, ship, VIP, equipment, backpack. That order
    /// matters for bulletType and bulletEffect, where the last entry that sets one wins, and for
    /// the order of listSkillSpecial. The pet entries are added whatever the pet argument is.
    /// </summary>
    public AdditionCount CalcCount(bool pet = true , bool ship =true,bool vip = true,bool equipment=true,bool backpack=true )
    {
        List<AdditionItem> items = new List<AdditionItem>();
        //宠物 食铁兽
        int id = GameDataManager.getVali(G_DataType.CHEWEDPET, false)+100;

        // The pet's role id is the stored value plus 100. The item's level then comes from the
        // linked Item record.
        RoleAttr item = RoleManager.instance.getRoleAttr(id);

        Item equip = ItemManager.instance.GetItem(item.itemID);

        AdditionItem addition;
        //攻击力效果
        if(item.propertyInfos.Count > equip.Level-1 )
        {
            // First pet bonus, property slot 0 at index Level - 1. The Count guard keeps that
            // index inside propertyInfos.
            addition = GetAddition(item.getPropertyInfoIDByLevel(equip.Level-1, 0));

            items.Add(addition);
        }
        //生命效果
        if (item.propertyInfos.Count > equip.Level - 1 + item.maxLevel )
        {
            // Second pet bonus, slot 1. The guard needs propertyInfos to reach maxLevel entries
            // beyond the first guard's bound.
            addition = GetAddition(item.getPropertyInfoIDByLevel(equip.Level - 1, 1));
            items.Add(addition);
        }


        //战舰
        int shipID = GameDataManager.getVali(G_DataType.SHIP, false);
        // The ship counts only when the flag is set and the stored id is above 0. It is looked up
        // by id + 1300.
        if (ship && shipID > 0)
        {
            ShipConfig config = ShipManager.instance.getShipConfigByItemID(shipID+1300);
            // Four property slots are read at the ship item's Level - 1.
            for (int i = 0; i < 4; i++)
            {
                items.Add(GetAddition(config.getPropertyInfoByLevel(config.Iitem.Level - 1,i)));
            }
        }
        //vip
        if (vip && VIPManager.isVip())
        {
            // A null message from VIPManager skips the VIP entry.
            VipMessage vipMessage = VIPManager.getMessage(-1);
            if (vipMessage != null)
            {
                AdditionItem newPropertyInfo = GetAddition(vipMessage.additionId);
                items.Add(newPropertyInfo);
            }
        }

        //装备
        int equipmentID = GameDataManager.getVali(G_DataType.EQUIPMENTID,false);
        // Equipment is skipped only for the stored id -1, unlike the ship check, which needs an id
        // above 0.
        if (equipment && equipmentID != -1)
        {
            // Looked up by id + 850. Its four slots use GameHelper.getLevel(config) directly, with
            // no - 1 as the ship and backpack use.
            EquipmentConfig config = EquipmentManage.instance.getEquipmentByItemID(equipmentID+850);
            items.Add(GetAddition(config.getPropertyDataByLevel(GameHelper.getLevel(config), 0)));
            items.Add(GetAddition(config.getPropertyDataByLevel(GameHelper.getLevel(config), 1)));
            items.Add(GetAddition(config.getPropertyDataByLevel(GameHelper.getLevel(config), 2)));
            items.Add(GetAddition(config.getPropertyDataByLevel(GameHelper.getLevel(config), 3)));
        }
        //背包
        int backpackID = GameDataManager.getVali(G_DataType.BACKPACK,false);
        if (backpack && backpackID != -1)
        {
            // The backpack is looked up by id + 500, and two slots are read at its item's Level -
            // 1.
            BackpackConfig config = BackpackManager.instance.getBackpackConfigByItemID(backpackID + 500);
            items.Add(GetAddition(config.getPropertyInfoByLevel(config.Iitem.Level - 1, 0)));
            items.Add(GetAddition(config.getPropertyInfoByLevel(config.Iitem.Level - 1, 1)));
        }

        return CalcAdditions(items);
    }
    /// <summary>
    /// Starts from a new AdditionCount on each call, so nothing carries over between calls. An
    /// empty list gives all zeros, autoShoot false and bullet type and effect -1.
    /// </summary>
    private AdditionCount CalcAdditions( List<AdditionItem> items)
    {
        AdditionCount count = new AdditionCount();


        int num = items.Count;
        for (int i = 0; i < num; i++)
        {
            AdditionItem newAdd = items[i];
            ParseItem(newAdd, ref count);
        }
        return count;
    }

    /// <summary>
    /// For each bonus kind, a NUMBIC entry adds its raw value and a Rate entry adds value / 100.
    /// Any other type adds nothing. For example, coinAddType Rate with value 25 adds 0.25 to
    /// coinAddRateValue.
    /// </summary>
    private void ParseItem(AdditionItem item,ref AdditionCount ret)
    {
        switch (item.propTimeType)
        {
            case AdditionType.NUMBIC:
                ret.propTimeNumicValue += item.propTimeValue;
                break;
            case AdditionType.Rate:
                ret.propTimeRateValue += item.propTimeValue / 100f;
                break;
        }
        switch (item.propCDTimeType)
        {
            case AdditionType.NUMBIC:
                ret.cdTimeNumicValue += item.propCDTimeValue;
                break;
            case AdditionType.Rate:
                ret.cdTimeRateValue += item.propCDTimeValue / 100f;
                break;
        }
        switch (item.scoreAddType)
        {
            case AdditionType.NUMBIC:
                ret.scoreAddNumicValue += item.scoreAddValue;
                break;
            case AdditionType.Rate:
                ret.scoreAddRateValue += item.scoreAddValue / 100f;
                break;
        }
        switch (item.coinAddType)
        {
            case AdditionType.NUMBIC:
                ret.coinAddNumicValue += item.coinAddValue;
                break;
            case AdditionType.Rate:
                ret.coinAddRateValue += item.coinAddValue / 100f;
                break;
        }
        switch (item.skillCDTimeType)
        {
            case AdditionType.NUMBIC:
                ret.skillCDTimeNumicValue += item.skillCDTimeValue;
                break;
            case AdditionType.Rate:
                ret.skillCDTimeRateValue += item.skillCDTimeValue / 100f;
                break;
        }
        switch (item.skillDurationType)
        {
            case AdditionType.NUMBIC:
                ret.skillDurationTimeNumicValue += item.skillDurationValue;
                break;
            case AdditionType.Rate:
                ret.skillDurationTimeRateValue += item.skillDurationValue / 100f;
                break;
        }
        switch (item.dropAddType)
        {
            case AdditionType.NUMBIC:
                ret.dropAddNumicValue += item.dropAddValue;
                break;
            case AdditionType.Rate:
                ret.dropAddRateValue += item.dropAddValue / 100f;
                break;
        }
        switch (item.dropProbalityAddType)
        {
            case AdditionType.NUMBIC:
                ret.dropPrabalityAddNumicValue += item.dropProbalityAddValue;
                break;
            case AdditionType.Rate:
                ret.dropProbalityAddRateValue += item.dropProbalityAddValue / 100f;
                break;
        }
        switch (item.bossHurtAddType)
        {
            case AdditionType.NUMBIC:
                ret.bossHurtNumicValue += item.bossHurtAddValue;
                break;
            case AdditionType.Rate:
                ret.bossHurtRateValue += item.bossHurtAddValue / 100f;
                break;
        }
        switch (item.rewardAddType)
        {
            case AdditionType.NUMBIC:
                ret.rewardNumicValue += item.rewardAddValue;
                break;
            case AdditionType.Rate:
                ret.rewardRateValue += item.rewardAddValue / 100f;
                break;
        }
        switch (item.letteryAddType)
        {
            case AdditionType.NUMBIC:
                ret.letteryNumicValue += item.letteryAddValue;
                break;
            case AdditionType.Rate:
                ret.letteryRateValue += item.letteryAddValue / 100f;
                break;
        }
        switch (item.privilegeAddType)
        {
            case AdditionType.NUMBIC:
                ret.privilegeNumicValue += item.privilegeAddValue;
                break;
            case AdditionType.Rate:
                ret.privilegeRateValue += item.privilegeAddValue / 100f;
                break;
        }
        switch (item.resurrectionAddType)
        {
            case AdditionType.NUMBIC:
                ret.resurrectionNumicValue += item.resurrectionAddValue;
                break;
            case AdditionType.Rate:
                ret.resurrectionRateValue += item.resurrectionAddValue / 100f;
                break;
        }
        switch (item.hitAddType)
        {
            case AdditionType.NUMBIC:
                ret.hitAddNumicValue += item.hitValue;
                break;
            case AdditionType.Rate:
                ret.hitAddRateValue += item.hitValue / 100f;
                break;
        }
        switch (item.critAddType)
        {
            // Numeric crit entries are ignored, so only rates count toward crit.
            case AdditionType.NUMBIC:
                break;
            case AdditionType.Rate:
                ret.critAddRateValue += item.critAddValue / 100f;
                break;
        }
        // Combined by OR: once any entry turns auto-shoot on, later entries cannot turn it off.
        if (item.autoShootAdd)
        {
            ret.autoShoot = true;
        }
        switch (item.attackType)
        {
            case AdditionType.NUMBIC:
                ret.attackNumicValue += item.attackValue;
                break;
            case AdditionType.Rate:
                ret.attackRateValue += item.attackValue / 100f;
                break;
        }
        switch (item.attackSpeedType)
        {
            case AdditionType.NUMBIC:
                ret.attackSpeedNumciValue += item.attackSpeedValue;
                break;
            case AdditionType.Rate:
                ret.attackSpeedRateValue += item.attackSpeedValue / 100f;
                break;
        }
        switch (item.attackDistanceType)
        {
            case AdditionType.NUMBIC:
                ret.attackDistanceNumicValue += item.attackDistanceValue;
                break;
            case AdditionType.Rate:
                ret.attackDistanceRateValue += item.attackDistanceValue / 100f;
                break;
        }

        ret.luckyAdd += item.luckyAdd;

        // Each non-empty special string is collected in entry order, and repeated strings are
        // kept.
        if (!string.IsNullOrEmpty(item.skillDurationTimeSpecial))
        {
            ret.listSkillSpecial.Add(item.skillDurationTimeSpecial);
        }

        // Cost and bullet values are summed as they are, with no type switch.
        ret.fishCostCoinValue += item.fishCostCoin;

        ret.bulletSpeeds += item.bulletSpeeds;
        ret.bulletNumbers += item.bulletNumbers;
        ret.bulletAngles += item.bulletAngles;
        // -1 means the entry leaves the type unset. Otherwise later entries overwrite earlier
        // ones, so a backpack entry beats an equipment entry.
        if (!(item.bulletType == -1))
            ret.bulletType = item.bulletType;
        if (!(item.bulletEffect == -1))
            ret.bulletEffect = item.bulletEffect;
        ret.bulletInterval += item.bulletInterval;
        ret.bulletCrazy += item.bulletCrazy;
    }
}
