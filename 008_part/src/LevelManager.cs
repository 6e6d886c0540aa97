/*
 * Loads level settings from an XML resource into LevelData records keyed by level ID, and tracks
 * the current level ID, which is saved through PlayerUtils. The lazily created singleton must have
 * Init called before any lookup. Init fills the dictionary once and restores the saved ID,
 * defaulting to 1. Parsing flattens comma-separated ID_count pairs into one int array and turns
 * stage targets into LevelTarget lists. LoadLevel checks the ID, records it in GameDataManager and
 * ModelLevelManager and enters the level.
 */
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// 关卡配置表
/// </summary>
public class LevelConfig
{
    public int levelID; //关卡ID
    public string passReward = "10,10,20,20,30,30"; //通关奖励，道具ID_数量
    public string target = "打败Boss"; //目标
    public string recommend; //推荐，role，Weapon,pet
    public int exp = 100; //经验
    public int coin = 100; //金币
    public string enemySpriteName; //敌人图片名
    public string levelTarget = "1_30"; //各个阶段目标
    public int levelType; //模式类型
    public string levelTypeSpriteName; //模式类型图片名
    public float enemyExpEach;
    public int cameraID;
}
/// <summary>
/// 关卡内容
/// </summary>
public class LevelData
{
    public int m_levelID; //关卡ID
    public int[] m_passRewardArr; //通关奖励
    public string m_target; //目标
    public int[] m_recommend; //推荐
    public int m_exp; //经验
    public string m_enemySpriteName; //敌人图片
    public List<LevelTarget> m_levelTarget = new List<LevelTarget>(); //各个阶段目标
    public string m_levelTypeSpriteName; //模式类型图片名
    public int m_coin; //金币
    public float m_enemyExpEach;
    public int m_cameraID;
}

public class LevelManager
{
    private const string m_xmlName = "LevelInfo"; //XML名字
    /// <summary>
    /// Key for the saved current level ID; Init reads it with default 1 and SetCurrentLevelID
    /// writes it.
    /// </summary>
    private const string m_levelIDTag = "LevelIDYMY";

    static LevelManager m_instance;
    private int m_currentLevelID = 0;

    Dictionary<int, LevelData> m_levelDataDic = new Dictionary<int, LevelData>();

    private GameModel m_levelMode = GameModel.COMMON;

    public Dictionary<int, LevelData> LevelDataDic
    {
        get
        {
            return m_levelDataDic;
        }
    }
    public static LevelManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new LevelManager();
            }
            return m_instance;
        }
    }

    public GameModel LevelMode
    {
        get { return m_levelMode; }
    }

    #region 外部方法

    public int CurrentLevelID
    {
        get
        {
            return m_currentLevelID;
        }
    }
    public int LevelCount
    {
        get
        {
            return m_levelDataDic.Count;
        }
    }
    /// <summary>
    /// 初始化XML表
    /// </summary>
    public void Init()
    {
        LoadXML();
        m_currentLevelID = PlayerUtils.GetInt(m_levelIDTag, 1);
    }
    #endregion
    #region 内部方法
    void LoadXML()
    {
        List<LevelConfig> levelConfigList;
        levelConfigList = ReflectionUtils.ReadXmlTest_SerializeData<LevelConfig>("data/" + m_xmlName); //反序列化文件

        if (levelConfigList != null && levelConfigList.Count > 0)
        {
            for (int i = 0; i < levelConfigList.Count; ++i)
            {
                LevelData data = new LevelData();
                data.m_levelID = levelConfigList[i].levelID;
                data.m_passRewardArr = AnalysisInt_IntToIntArr(levelConfigList[i].passReward.Split(','));
                data.m_target = levelConfigList[i].target;

                // Without a recommend entry, m_recommend stays null.
                if (levelConfigList[i].recommend != null)
                {
                    data.m_recommend = AnalysisInt_IntToIntArr(levelConfigList[i].recommend.Split(','));
                }
                data.m_exp = levelConfigList[i].exp;
                data.m_levelTarget = AnalysisLevelTarget(levelConfigList[i].levelTarget);
                data.m_enemySpriteName = levelConfigList[i].enemySpriteName;
                data.m_coin = levelConfigList[i].coin;
                data.m_enemyExpEach = levelConfigList[i].enemyExpEach;
                data.m_cameraID = levelConfigList[i].cameraID;
                data.m_levelTypeSpriteName = levelConfigList[i].levelTypeSpriteName;
                // Dictionary.Add throws on an existing key, so level IDs must be unique and
                // LoadXML must run only once per instance.
                m_levelDataDic.Add(levelConfigList[i].levelID, data);
            }
        }
    }
    /// <summary>
    /// 解析关卡阶段性目标
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    List<LevelTarget> AnalysisLevelTarget(string str)
    {
        List<LevelTarget> list = new List<LevelTarget>();
        // Stages are comma-separated, each as enemy types joined by '#', then '_', then the enemy
        // count. Example: "1#2_30,3_10" gives types [1,2] with 30 enemies, then types [3] with 10.
        // A stage without '_' fails at index 1.
        string[] levelTargets = str.Split(',');
        for (int i = 0; i < levelTargets.Length; i++)
        {
            LevelTarget target = new LevelTarget();
            string[] levelTarget = levelTargets[i].Split('_');
            target.m_enemyNum = levelTarget[1].ToInt();
            target.m_enemyType = GameHelper.StringArrToIntArr(levelTarget[0].Split('#'));
            list.Add(target);
        }
        return list;
    }
    /// <summary>
    /// Every comma piece is split on '_' and all its numbers are appended in order. So "10_5,20_3"
    /// and "10,5,20,3" both give [10,5,20,3], which is why readers take pairs by index.
    /// </summary>
    int[] AnalysisInt_IntToIntArr(string[] str)
    {
        List<int> list = new List<int>();
        for (int i = 0; i < str.Length; i++)
        {
            string[] tempstr = str[i].Split(new[] { '_' });

            int[] arr = StringArrToIntArr(tempstr);
            list.AddRange( arr.ToList());
        }
        return list.ToArray();
    }

    int[] StringArrToIntArr(string[] stringArr)
    {
        int[] intArr = new int[stringArr.Length];
        for (int i = 0; i < stringArr.Length; i++)
        {
            intArr[i] = stringArr[i].ToInt();
        }

        return intArr;
    }

    #endregion

    public void SetCurrentLevelID(int levelID)
    {
        m_currentLevelID = levelID;
        PlayerUtils.Save(m_levelIDTag, levelID);
    }

    public void LoadLevel(int levelID)
    {

        // Accepts only IDs from 1 up to the number of loaded levels. Unlike SetCurrentLevelID, the
        // choice is not saved, and IDs of 100 or more keep whatever game mode was already set.
        if (levelID <= 0 || levelID > LevelCount) return;
  
		m_currentLevelID = levelID;
		GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, m_currentLevelID);
		if (levelID < 100) GameDataManager.setVal(G_DataType.GAME_MODE_TYPE, 0); 
		ModelLevelManager.instance.CurLevelID = m_currentLevelID;
		ModelLevelUIController.ModelLevelImpl.EnterModelLevel ();//常规关常规关常规关
    }

    public LevelData GetCurrentLevelData()
    {
        // The indexer throws KeyNotFoundException when the current ID was not loaded; GetLevelData
        // returns null instead.
        return m_levelDataDic[m_currentLevelID];
    }

    public LevelData GetLevelData(int levelID)
    {
        if (m_levelDataDic.ContainsKey(levelID))
        {
            return m_levelDataDic[levelID];
        }
        else
        {
            return null;
        }
    }

    public void SetLevelMode(GameModel type)
    {
        m_levelMode = type;
    }
}
