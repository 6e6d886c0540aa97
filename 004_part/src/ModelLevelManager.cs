/*
 * Holds the level table loaded from ModelLevelData and the current level id, and turns finished
 * runs into rewards and progress. LoadConfig parses and sorts the table, then starts
 * ModelLevelCompleteManager, which reads the table size, so it must run before any lookup.
 * CheckCanGame gates entry on progress and stamina, and gameOverAndGetReward grants rewards before
 * recording stars. Stamina queries pass straight through to PhysicalSystem.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class ModelLevelManager : MonoBehaviour
{
    /// <summary>
    /// How many levels past the next challengeable one the map lists; ShowAllLevel raises it to the
    /// table size.
    /// </summary>
    int OPEN_MORE_LEVEL = 3;


    private const string FILE_NAME = "ModelLevelData";

    public int costPhyForLevel = 8;

    /// <summary>
    /// Set by the Test context menu; it makes CheckCanGame succeed without any checks.
    /// </summary>
    bool isDebug = false;

    List<ModelLevelMessage> levelMessages;

    int curLevelID;
    private float m_point;

    public enum PlayStyle
    {
        Infinite3 = 3,
    }


    private static ModelLevelManager _instance;

    private ModelLevelManager() { }

    [ContextMenu("测试")]
    public void Test()
    {
        isDebug = true;
    }

    [ContextMenu("显示全部关卡")]
    public void ShowAllLevel()
    {
        OPEN_MORE_LEVEL = levelMessages.Count;
    }

    public float getPoint()
    {
        return m_point;
    }


    public int getLevelNumber()
    {
        return levelMessages.Count;
    }

    #region 获得关卡数据

    /// <summary>
    /// 获得一个关卡消息
    /// </summary>
    /// <returns></returns>
    public ModelLevelMessage getModelLevelMessage()
    {
        // Looks up the level by CurLevelID, which MapItemUI sets on tap.
        return getModelLevelMessage(curLevelID);
    }

    /// <summary>
    /// The level of that id, null when the table holds none.
    /// </summary>
    public ModelLevelMessage getModelLevelMessage(int level)
    {
        return levelMessages.Find(m => m.levelID == level);
    }

    public List<ModelLevelSimpleMessage> getAllLevelMessage()
    {
        List<ModelLevelSimpleMessage> msgs = new List<ModelLevelSimpleMessage>();

        // With progress 2 the next level index is 3, so the first 6 levels are listed, or fewer if
        // the table is shorter.
        int index = ModelLevelCompleteManager.instance.NextChallengeLevel() + OPEN_MORE_LEVEL;

        for (int i = 0; i < levelMessages.Count && i<index; i++)
        {
            msgs.Add(new ModelLevelSimpleMessage(levelMessages[i], getLevelStarNumer(i + 1)));
        }
        return msgs;
    }

    public ModelLevelShowMessage getLevelShowMessage()
    {
        return new ModelLevelShowMessage(getModelLevelMessage(), getLevelStarNumer(curLevelID),getPlayerVipLevel());
    }

    public ModelLevelGameMessage getModelLevelGameMessage()
    {
        return new ModelLevelGameMessage(getModelLevelMessage());
    }

    /// <summary>
    /// 检测能否进入游戏
    /// </summary>
    /// <returns></returns>
    public EnterGameResult CheckCanGame(bool usePhysic)
    {
        if (isDebug)
        {
            GameDataManager.setVal(G_DataType.SINGLE_HERO_STAGE_ID, curLevelID);
            return EnterGameResult.Success;
        }
        // Blocks any level more than one past progress: with progress 2, level 3 may start and
        // level 4 returns Last_Level_Not_Complete.
        if (ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count < curLevelID - 1)
        {
            return EnterGameResult.Last_Level_Not_Complete;
        }
        if (ItemManager.instance.GetItem(ItemID.PHYSICAL).Count < costPhyForLevel)
        {
            return EnterGameResult.Lock_Physical;
        }
        // The stamina check runs even when usePhysic is false; only the deduction is optional, and
        // a failed deduction also reports Lock_Physical.
        if (usePhysic)
        {
            if (!ItemManager.instance.UseItem(ItemID.PHYSICAL, costPhyForLevel))
            {
                return EnterGameResult.Lock_Physical;
            }
        }
        return EnterGameResult.Success;
    }

    public int getNextChanllegeLevel()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    public ChallengeFailedResultMessage challengeFailed(int resultNum)
    {
        return new ChallengeFailedResultMessage(getModelLevelMessage(), resultNum);
    }

    public bool isChallegeFail(int resultNum)
    {
        int starNum = getModelLevelMessage().getResultStarNum(resultNum);
        // True when the score earns the full star count for the level.
        return starNum == getModelLevelMessage().getStarCondition().Length;
    }

    /// <summary>
    /// 根据分数返回结果信息
    /// </summary>
    /// <param name="resultNum"></param>
    /// <returns></returns>
    public GameOverMessage gameOverAndGetReward(int resultNum, bool isNormal, bool isSuccess = true, bool isGetReward = true)
    {
        ModelLevelMessage mlm = getModelLevelMessage();
        int starNum = mlm.getResultStarNum(resultNum);
        GameOverMessage msgs = new GameOverMessage(mlm
            , starNum, getPlayerVipLevel(), getLevelStarNumer(curLevelID));
        
        // A run with no stars gets an empty reward list and no gift or star rewards.
        if (starNum == 0)
        {
            msgs.rewardItems = new List<Item>();
        }
        else
        {
			//发货需要
			if(isGetReward)
            	getRewardByItems(msgs.rewardItems);

			// These checks read the stars stored before this run, because UpdateMessage raises
			// them only at the end; the gift package is paid on the first starred clear.
			if(getLevelStarNumer(curLevelID) == 0)
            {
                getRewardByItems(getModelLevelMessage().getGiftPackageReward());
            }


			int star = getLevelStarNumer(curLevelID);

			// Pays each newly earned star once: with 1 star stored and 3 earned, the rewards at
			// indexes 1 and 2 are paid.
			for(; star < starNum; star++)
			{
				getRewardByItems(getModelLevelMessage().getStarReward()[star]);	
			}


        }


        // A first condition larger than the second marks a lower-is-better level, as in
        // getResultStarNum.
        bool isTimeLimit = mlm.getStarCondition()[0] > mlm.getStarCondition()[1];
        // levelMessages[curLevelID] is the level after the current one when ids run 1, 2, 3 in the
        // sorted table.
        bool isOpenNext = starNum > 0 && curLevelID < getLevelNumber() && !(getAllStarNumbers() < levelMessages[curLevelID].open_need_starNum);
        // Progress and stars are recorded only for normal, successful runs, while the rewards
        // above are paid regardless of these flags.
        if (isNormal && isSuccess)
        {
            ModelLevelCompleteManager.instance.UpdateMessage(resultNum, starNum, isTimeLimit, isOpenNext);
        }
        return msgs;
    }

    public void getVIPModelLevelReward()
    {
        if (getPlayerVipLevel() > 0)
        {
            getRewardByItems(getModelLevelMessage().getVIPRewardByVIPLevel(getPlayerVipLevel()));
        }
    }

    public int getAllStarNumbers()
    {
        return ModelLevelCompleteManager.instance.GetAllStarNumber();
    }

    public int getPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalPoint();
    }

    public int getMaxPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalLimit();
    }

    public string getRemainTimeForRecoverPhysicalString()
    {
        // Formats seconds as minutes and two-digit seconds: 125 becomes 2:05.
        return (PhysicalSystem.instance.getPhysicalRecoverRemainTime() / 60).ToString("D1") + ":" + (PhysicalSystem.instance.getPhysicalRecoverRemainTime() % 60).ToString("D2");
    }
    public int getRemainTimeForRecoverPhysicalInt()
    {
        return PhysicalSystem.instance.getPhysicalRecoverRemainTime();
    }

    public bool buyPhysical(int point)
    {
        return PhysicalSystem.instance.buyPhysicalByPoint(point);
    }

    public bool buyPermanent()
    {
        return PhysicalSystem.instance.buyPermanent();
    }

    public bool isPermanent()
    {
        return PhysicalSystem.instance.isPermanent();
    }

    #endregion

    #region 载入配置
    public void Initialize()
    {
        LoadConfig();
    }

    public void LoadConfig()
    {
        // Loads the shared config before the level table.
        ModelLevelConfig.getInstance();
        List<ModelLevelMessage> levelMessage = new List<ModelLevelMessage>();
        FileUtil.loadConfig<List<ModelLevelMessage>>(FILE_NAME, ref levelMessage, OnCfgUpdateResult);

        // An empty or missing result leaves the previous table in place.
        if (levelMessage != null && levelMessage.Count > 0)
        {
            levelMessages = new List<ModelLevelMessage>();
            foreach (ModelLevelMessage msg in levelMessage)
            {
                // analyzeData must run on each entry before use, since it builds the parsed
                // conditions and rewards that the getters return.
                msg.analyzeData();
                levelMessages.Add(msg);
            }
            // Sorted by levelID, so the levels are listed in order.
            levelMessages.Sort();
            // Runs after the sort because it reads the table's count and opens levels by id.
            ModelLevelCompleteManager.instance.Init();
        }
    }

    void OnCfgUpdateResult(string cfgName)
    {
        // Reloads the table when the loader reports this file as updated.
        if (cfgName ==FILE_NAME)
        {
            LoadConfig();
        }

    }
    #endregion

    int getLevelStarNumer(int level)
    {
        return ModelLevelCompleteManager.instance.GetStarNum(level);
    }




    public void getRewardByItems(List<Item> items)
    {
        foreach (Item item in items)
        {
            // Each count passes through CalcRewardResult before it is added, and the reward sound
            // plays once per call, even for an empty list.
            ItemManager.instance.AddItem(item.itemId, (int)ModelLevelUIController.ModelLevelImpl.CalcRewardResult(item.Count));
        }
        ModelLevelUIController.ModelLevelImpl.PlayMusic(PlayMusicID.获得奖励);
    }

   

    public int getPlayerVipLevel()
    {
        return VIPManager.getVipLevel();
    }

    public static ModelLevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Found in the scene on first access, then cached.
                _instance = FindObjectOfType<ModelLevelManager>();
            }
            return _instance;
        }
    }



    public int CurLevelID
    {
        get { return curLevelID; }
        set { curLevelID = value; }
    }


    void OnDisable()
    {
    }

	public int getLevelCount()
	{
		return levelMessages.Count;
	}
}
