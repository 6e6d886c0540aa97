/*
 * Singleton that loads three XML config lists in Awake and sums the broadcast chances in Start. On
 * init(cv), it filters the guess configs down to competition version cv and then restores the
 * selected config id from saved player data, or saves a default one. Awake has to run before Start
 * and init, because both read the loaded lists. CreateXml runs from the inspector context menu and
 * writes template files with one default entry each. Other code reaches the manager through the
 * static instance or SharedUIGuessManager, and attaches a UIGuessInf with RegisterInf.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGuessManager : MonoBehaviour
{
    public UIGuessInf mInf;
    /// <summary>
    /// Assigned in Awake, so if a second manager wakes it replaces the first.
    /// </summary>
    public static UIGuessManager instance;
    public bool isMusicOn;
    [HideInInspector]
    public List<GuessConfig> guessConfigList;
    [HideInInspector]
    public List<PaoMaDengColorsConfig> pmdColorsConfigList;
    [HideInInspector]
    public int curCompetition_version;
    [HideInInspector]
    public List<GuessConfig> curcompetition_version_guessconfigList;
    [HideInInspector]
    public int guessCfgId;
    public bool isUseBroadCast;
    public int BroadCast_MaxTime;
    [HideInInspector]
    public List<GuessBroadCastConfig> gBroadCastConfigList;
    [HideInInspector]
    public float allchance;

    /// <summary>
    /// 生成xml文件
    /// </summary>
    [ContextMenu("CreateXml")]
    public void CreateXml()
    {
        Debug.Log("猜大小配置信息");
        // Each list holds one default-constructed entry, which gives a template of the serialized
        // fields.
        List<GuessConfig> list = new List<GuessConfig>();
        GuessConfig item = new GuessConfig();
        list.Add(item);
        FileUtil.writeConfigToFile<List<GuessConfig>>("GuessConfigList", list, false);//生成xml文件
        
        Debug.Log("跑马灯颜色配置信息");
        List<PaoMaDengColorsConfig> pmdConfig = new List<PaoMaDengColorsConfig>();
        PaoMaDengColorsConfig item1 = new PaoMaDengColorsConfig();
        pmdConfig.Add(item1);
        FileUtil.writeConfigToFile<List<PaoMaDengColorsConfig>>("PaoMaDengColorsConfigList", pmdConfig, false);//生成xml文件

        Debug.Log("广播信息");
        List<GuessBroadCastConfig> bca = new List<GuessBroadCastConfig>();
        GuessBroadCastConfig item2 = new GuessBroadCastConfig();
        bca.Add(item2);
        FileUtil.writeConfigToFile<List<GuessBroadCastConfig>>("GuessBroadCastConfigList", bca, false);//生成xml文件
    }

    void Awake()
    {
        instance = this;//单例赋值
        // Keeps the manager and its loaded configs alive across scene loads.
        DontDestroyOnLoad(gameObject);//不销毁
        LoadConfigXml();//读取xml信息
        // Runs on every Awake, so it overrides any value set in the inspector.
        isMusicOn = true;
    }

    /// <summary>
    /// 1.猜大小配置信息
    /// 2.跑马灯颜色配置信息
    /// 3.广播信息
    /// </summary>
    private void LoadConfigXml()
    {
        //读取猜大小配置信息
        guessConfigList = ReflectionUtils.ReadXmlTest_SerializeData<GuessConfig>("data/GuessConfigList");
        //读取跑马灯颜色配置信息
        pmdColorsConfigList = ReflectionUtils.ReadXmlTest_SerializeData<PaoMaDengColorsConfig>("data/PaoMaDengColorsConfigList");
        //读取广播信息
        gBroadCastConfigList = ReflectionUtils.ReadXmlTest_SerializeData<GuessBroadCastConfig>("data/GuessBroadCastConfigList");
    }

    public static UIGuessManager SharedUIGuessManager()
    {
        return instance;
    }

    void Start()
    {
        #region 计算广播的总概率
        if (isUseBroadCast)
        {
            allchance = 0;
            // If isUseBroadCast is off, allchance keeps its default.
            for (int i = 0; i < gBroadCastConfigList.Count; i++)
            {
                allchance += gBroadCastConfigList[i].chance;
            }
        }
        #endregion
    }

    public void init(int cv)
    {
        curCompetition_version = cv;

        MakeCurCompetitionVersionGuessConfigList(curCompetition_version);

        //本地保存比赛id，默认第一个id
        guessCfgId = int.Parse(PlayerUtils.GetString("GuessCompetitionVersion." + curCompetition_version, "-1"));
        // The saved key is "GuessCompetitionVersion." plus the version, and a missing key reads as
        // -1; a stored value that is not an integer makes int.Parse throw.
        if (guessCfgId == -1)
        {
            // Takes the first config for this version, which requires at least one config to match
            // cv.
            guessCfgId = curcompetition_version_guessconfigList[0].id;
            PlayerUtils.Save("GuessCompetitionVersion." + curCompetition_version, guessCfgId + "");
        }
    }

    /// <summary>
    /// 初始化当前比赛版本的猜大小内容
    /// </summary>
    /// <param name="competition_version">比赛版本</param>
    private void MakeCurCompetitionVersionGuessConfigList(int competition_version)
    {
        // A new list is built on each call and keeps source order; for example, versions 1, 2, 1
        // filtered by 1 keep the first and third entries.
        curcompetition_version_guessconfigList = new List<GuessConfig>();
        for (int i = 0; i < guessConfigList.Count; i++)
        {
            if (guessConfigList[i].competition_version == competition_version)
            {
                curcompetition_version_guessconfigList.Add(guessConfigList[i]);
            }
        }
    }

    public void RegisterInf(UIGuessInf inf)
    {
        // Holds a single interface and replaces any earlier one.
        mInf = inf;
    }
}
