/*
 * Describes one level as deserialized from the level table, with raw strings for star thresholds
 * and rewards. analyzeData parses those strings into the arrays and lists that the getters return,
 * so it must run before them. Drop items and companion ids are parsed lazily on first request.
 * Star count and open status are not held in the object; they are read and written through
 * PlayerUtils under keys built from levelID, so every set is stored at once and every get reads
 * storage. Instances sort by levelID.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class ModelLevelMessage : IComparable
{
    public int levelID;
    public int levelType;
    public int levelTargetID;
    public string iconSpriteName;
    public string targetDescription;
    public string finishDescription = "";
    public int physicalConsumption;
    public string description;
    public string mapIconSprite = "";
    public int expSuccess = 100;
    public int expFailed = 20;
    public int expRepeat = 70;

    public int degree;
    public int open_need_starNum;
    public string Unit;

    public string Star_Condition_Str;
    public string Star_Reward_Str;
    public string Gift_Package_Reward_Str;
    public string level_reward_items_Str;
    public string level_reward_probability_Str;
    public string VIP_Reward_Str;
	public int completeType;
	public int limitTime;
	public int minNumber;
	public int completeCircle;
    public float targetValue;
    public string gameTweenIconSprite;      //弹出提示UI

	public int skipMapID;

	public string companionIDs;
	[NonSerialized]
	private List<int> _companionIDs;

    public string dropItem;
    [NonSerialized]
    private List<DropItem> _dropItem;

    /// <summary>
    /// Parses dropItem on the first call and reuses the list afterward. Entries are separated by
    /// '#' and fields by '_'; the first two fields go to ItemManager.CloneItem and the third is the
    /// probability. An empty string gives an empty list.
    /// </summary>
    public List<DropItem> getDropItemIDs()
    {
        if (_dropItem == null)
        {
            _dropItem = new List<DropItem>();

            if (!string.IsNullOrEmpty(dropItem))
            {
                string[] items = dropItem.Split('#');
                foreach (string item in items)
                {
                    string[] itemdata = item.Split('_');
                    DropItem dItem = new DropItem();
                    dItem.item = ItemManager.instance.CloneItem(int.Parse(itemdata[0]), int.Parse(itemdata[1]));
                    dItem.probality = int.Parse(itemdata[2]);
                    _dropItem.Add(dItem);
                }
            }
        }
        return _dropItem;
    }

	public int cameraID;

	/// <summary>
    /// 获取关卡陪同技能ID
    /// </summary>
    /// <returns></returns>
    public List<int> getSkillIDs()
 	{
 	    // Built once, so later calls return the same list even if companionIDs changes.
 	    if (_companionIDs == null)
 	    {
             _companionIDs = new List<int>();
 	        if (!string.IsNullOrEmpty(companionIDs))
 	        {
                 string[] words = companionIDs.Split(new char[] { '_' });

                 foreach (string var in words)
                 {
                     int n;
                     bool isNumeric = int.TryParse(var, out n);

                     // Non-numeric parts are skipped: "3_x_7" gives 3 and 7.
                     if (isNumeric)
                     {
                         _companionIDs.Add(int.Parse(var));
                     }
                 }

 	        }
	    }

	    return _companionIDs;
 	}

    public int number;

    [NonSerialized]
    private int numberOfCoundGameOver;
    [NonSerialized]
    private int[] _Star_Condition;
    [NonSerialized]
    private List<Item>[] _Star_Reward;
    [NonSerialized]
    private List<Item> _Gift_Package_Reward;
    [NonSerialized]
    private Dictionary<Item, int> _Level_Reward;
    [NonSerialized]
    private List<Item>[] _VIP_Reward;

    public void analyzeData()
    {
        _Star_Reward = ModelLevelUtil.ChangeStringToItemListArray(Star_Reward_Str);
        _VIP_Reward = ModelLevelUtil.ChangeStringToItemListArray(VIP_Reward_Str);
        _Gift_Package_Reward = ModelLevelUtil.ChangeStringToItems(Gift_Package_Reward_Str);

        getSkillIDs();

        // Star_Condition_Str must be set and every '#'-separated part must be an integer, or
        // int.Parse throws; "100#200#300" gives thresholds 100, 200 and 300.
        string[] vs_Star_Condition_Str = Star_Condition_Str.Split('#');
        _Star_Condition = new int[vs_Star_Condition_Str.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            _Star_Condition[i] = int.Parse(vs_Star_Condition_Str[i]);
        }

        List<Item> level_reward_items = ModelLevelUtil.ChangeStringToItems(level_reward_items_Str);
        List<int> level_reward_probability = ModelLevelUtil.ChangeStringToIntList(level_reward_probability_Str);

        _Level_Reward = new Dictionary<Item, int>();
        // Items pair with probabilities by position, so the probability list needs at least as
        // many entries; Add throws if the same item key appears twice.
        for (int i = 0; i < level_reward_items.Count; i++)
        {
            _Level_Reward.Add(level_reward_items[i], level_reward_probability[i]);
        }
    }

    /// <summary>
    /// 获取关卡星级条件
    /// </summary>
    /// <param name="star"></param>
    /// <returns></returns>
    public int getStartCondition(int star)
    {
        // Star is one-based, so star 1 reads the first threshold.
        return _Star_Condition[star - 1];
    }
    /// <summary>
    /// 获取时间限制
    /// </summary>
    /// <returns></returns>
    public int getLimitTime()
    {
        return limitTime;
    }

    /// <summary>
    /// 返回VIP奖励
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public List<Item> getVIPRewardByVIPLevel(int level)
    {
        // Levels above the configured tiers clamp to the last one, so VIP 5 with 3 tiers gets tier
        // 3; a level of 0 or below gets an empty list.
        level = level > _VIP_Reward.Length ? _VIP_Reward.Length : level;
        return level <=0 ? new List<Item>() : _VIP_Reward[level-1];
    }

    /// <summary>
    /// 返回分数描述，将X替换为数字
    /// </summary>
    /// <param name="starNum"></param>
    /// <returns></returns>
    public string getTargetDescription(int starNum)
    {
        // The index is clamped to the array: 5 with 3 thresholds uses the third, and negatives use
        // the first. Every "X" in the text is replaced.
        starNum = starNum <= 0 ? 0 : starNum >= _Star_Condition.Length ? _Star_Condition.Length - 1 : starNum;
        return targetDescription.Replace("X", _Star_Condition[starNum].ToString());
    }

    public string[] getTargetsDescription()
    {
        string[] targets = new string[_Star_Condition.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            // Each threshold is followed by Unit, so 30 with a Unit of "s" reads "30s".
            targets[i] = getTargetSimpleMode(_Star_Condition[i]);
        }
        return targets;
    }

    /// <summary>
    /// 获得关卡奖励，以图片名称
    /// </summary>
    /// <returns></returns>
    public List<string> getLevelRewardSpriteNames()
    {
        List<string> strs = new List<string>();
        int i = 0;
        foreach(KeyValuePair<Item,int> kvp in _Level_Reward)
        {
                // Names come out in the dictionary's enumeration order.
                strs.Add(kvp.Key.spriteName);
        }
        return strs;
    }

    /// <summary>
    /// 获取该分数下星数
    /// </summary>
    /// <param name="score"></param>
    /// <returns></returns>
    public int getResultStarNum(int score)
    {
        if (score <= 0)
        {
            return 0;
        }
        // Stores the last positive score in number as a side effect.
        number = score;
        // Needs at least two thresholds; a first threshold above the second selects
        // lower-is-better scoring, such as a time.
        bool isTimeLimit = _Star_Condition[0] > _Star_Condition[1];
        if (isTimeLimit)
        {
            // Lower is better: with thresholds 60, 45, 30, a score of 40 fails 30 but meets 45,
            // giving 2 stars; anything above 60 gives 0.
            for (int i = _Star_Condition.Length; i > 0; i--)
            {
                if (score <= _Star_Condition[i - 1])
                {
                    return i;
                }
            }
            return 0;
        }
        else
        {
            // Higher is better: with thresholds 100, 200, 300, a score of 250 fails 300 but meets
            // 200, giving 2 stars; anything under 100 gives 0.
            for (int i = _Star_Condition.Length; i > 0; i--)
            {
                if (score >= _Star_Condition[i - 1])
                    return i;
            }
            return 0;
        }

    }



    /// <summary>
    /// 如果需计算概率，则返回奖励道具
    /// </summary>
    /// <returns></returns>
    public List<Item> getLevelCompleteReward()
    {
        List<Item> items = new List<Item>();
        foreach (KeyValuePair<Item, int> kvp in _Level_Reward)
        {
            // Each item is rolled on its own, so any number of them, including none, may be
            // returned.
            if (ModelLevelUtil.Probability(kvp.Value))
            {
                items.Add(kvp.Key);
            }
        }
        return items;
    }

    /// <summary>
    /// 将分数转化为简单格式
    /// </summary>
    /// <param name="target"></param>
    /// <returns></returns>
    private string getTargetSimpleMode(int target)
    {
        return target + Unit;
    }

    public int CompareTo(object obj)
    {
        ModelLevelMessage diff = obj as ModelLevelMessage;
        if (diff == null) throw new NotImplementedException();

        // Lets List.Sort in ModelLevelManager order the table by levelID.
        return levelID.CompareTo(diff.levelID);
    }

    public LevelStatue mStatue
    {
        // Unset keys read as 0, and each level id has its own key.
        get { return (LevelStatue)PlayerUtils.GetInt("game_level_statue_" + levelID,0); }
        set { PlayerUtils.Save("game_level_statue_" + levelID, (int)value); }
    }


    public int star
    {
        get { return PlayerUtils.GetInt("game_level_start_" + levelID, 0); }
        // Every set writes to storage at once, so the raise in UpdateMessage persists without a
        // separate save.
        set { PlayerUtils.Save("game_level_start_" + levelID, value); }
    }
    
    public List<Item>[] getStarReward()
    {
        // Returns the parsed array itself; entry i holds the reward for reaching star i + 1.
        return _Star_Reward;
    }

    public List<Item> getGiftPackageReward()
    {
        return _Gift_Package_Reward;
    }

    public int[] getStarCondition()
    {
        return _Star_Condition;
    }
}
