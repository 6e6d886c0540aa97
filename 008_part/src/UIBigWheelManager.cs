/*
 * Holds the big-wheel prize configuration loaded from XML data and, for a chosen competition
 * version, picks which wheel entry is active and saves that choice through PlayerUtils. Awake
 * stores the singleton, loads every config list, resets the hint key of each competition, and can
 * zero each entry's star counter. Either init overload must run before the per-version list, the
 * free-item lists, the chosen id and the broadcast chance total mean anything. These share the
 * fields curCompetition_version, curcompetition_version_bigwheelconfigList and bigWheelCfgId.
 * OnCfgUpdateResult reloads a single list chosen by its name.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBigWheelManager : MonoBehaviour
{
    public UIBigWheelInf mInf;
    public static UIBigWheelManager instance;
    public bool isMusicOn;
    [HideInInspector]
    public Dictionary<int, BigWheelConfig> bigWheelConfigDict;
    [HideInInspector]
    public List<BigWheelConfig> bigWheelConfigList;
    [HideInInspector]
    public List<BigWheelDengColorsConfig> bwdColorsConfigList;

    [HideInInspector]
    public int curCompetition_version;
    [HideInInspector]
    public List<BigWheelConfig> curcompetition_version_bigwheelconfigList;
    [HideInInspector]
    public int bigWheelCfgId;

    [HideInInspector]
    public List<BigWheelChanceConfig> bigWheelChanceConfigList;
    public bool isUseBroadCast;//是否使用广播功能
    [HideInInspector]
    public int RewardNums = 1;
    public int BroadCast_MaxTime;//一个玩家 1个赛事版本 广播的次数上限
    [HideInInspector]
    public List<BigWheelBroadCastConfig> bwBroadCastConfigList;
    [HideInInspector]
    public float allBroadCastchance = 0;
    [HideInInspector]
    public List<CompetitionConfig> competitionConfigList;
    /// <summary>
    /// When true, Awake writes 0 to the star key of every loaded wheel entry.
    /// </summary>
    public bool isClearAllStars = true;

    /// <summary>
    /// Item ids and needed counts parsed from the comma-separated freeitem_ids and
    /// freeitem_needNums of the competition config whose list index equals the version; the two
    /// lists are filled independently and are read position by position.
    /// </summary>
    [HideInInspector]
    public List<int> freeitemidList;
    [HideInInspector]
    public List<int> freeitemuseNumList;
    [ContextMenu("CreateXml")]
    public void CreateXml()
    {
        Debug.Log("转盘配置信息");
        List<BigWheelConfig> l2 = new List<BigWheelConfig>();
        BigWheelConfig bwconfig = new BigWheelConfig();
        l2.Add(bwconfig);
        FileUtil.writeConfigToFile<List<BigWheelConfig>>("BigWheelConfigList", l2, false);

        Debug.Log("转盘每颗星时不同的概率配置信息");
        List<BigWheelChanceConfig> l3 = new List<BigWheelChanceConfig>();
        BigWheelChanceConfig bwcconfig = new BigWheelChanceConfig();
        l3.Add(bwcconfig);
        FileUtil.writeConfigToFile<List<BigWheelChanceConfig>>("BigWheelChanceConfigList", l3, false);

        Debug.Log("转盘灯颜色配置信息");
        List<BigWheelDengColorsConfig> bd=new List<BigWheelDengColorsConfig>();
        BigWheelDengColorsConfig dconfig = new BigWheelDengColorsConfig();
        bd.Add(dconfig);
        FileUtil.writeConfigToFile<List<BigWheelDengColorsConfig>>("BigWheelDengColorsConfigList", bd, false);


        Debug.Log("转盘广播信息");
        List<BigWheelBroadCastConfig> bc=new List<BigWheelBroadCastConfig>();
        BigWheelBroadCastConfig bcconfig = new BigWheelBroadCastConfig();
        bc.Add(bcconfig);
        FileUtil.writeConfigToFile<List<BigWheelBroadCastConfig>>("BigWheelBroadCastConfigList", bc, false);
    }
    [ContextMenu("Create赛事版本信息Xml")]
    public void CreateCompetitionXml()
    {
        Debug.Log("赛事版本配置信息");
        List<CompetitionConfig> cc = new List<CompetitionConfig>();
        CompetitionConfig bwconfig = new CompetitionConfig();
        cc.Add(bwconfig);
        FileUtil.writeConfigToFile<List<CompetitionConfig>>("CompetitionConfigList", cc, false);
    }

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Loading must come before clearAllStars, which walks bigWheelConfigList.
        LoadConfigXml();
        isMusicOn = true;
        if (isClearAllStars)
        {
            clearAllStars();
        }
    }
    /// <summary>
    /// Reads every list from the data folder and fills the dictionary right after its list is read.
    /// </summary>
    private void LoadConfigXml()
    {
        bigWheelConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelConfig>("data/BigWheelConfigList");
        bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
        foreach (BigWheelConfig bw in bigWheelConfigList)
        {
            bigWheelConfigDict.Add(bw.id, bw);
        }
        bigWheelChanceConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelChanceConfig>("data/BigWheelChanceConfigList");
        bwdColorsConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelDengColorsConfig>("data/BigWheelDengColorsConfigList");

        bwBroadCastConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelBroadCastConfig>("data/BigWheelBroadCastConfigList");

        competitionConfigList = ReflectionUtils.ReadXmlTest_SerializeData<CompetitionConfig>("data/CompetitionConfigList");

        foreach (CompetitionConfig cb in competitionConfigList)
        {
            // Each load sets the hint key of every competition back to "0", so hints start over on
            // each Awake.
            PlayerUtils.Save("BigWheelManager." + cb.competition_id + ".Hint", "0");
        }
    }
    /// <summary>
    /// Reloads only the list whose name is passed, and unknown names do nothing. Reloading
    /// BigWheelConfigList does not rebuild the per-version list, which keeps its old entries until
    /// init runs again. Reloading CompetitionConfigList leaves the saved hint keys as they are.
    /// </summary>
    private void OnCfgUpdateResult(string cfgName)
    {
        switch (cfgName)
        {
            case "BigWheelConfigList":
                bigWheelConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelConfig>("data/BigWheelConfigList");
                bigWheelConfigDict = new Dictionary<int, BigWheelConfig>();
                foreach (BigWheelConfig bw in bigWheelConfigList)
                {
                    bigWheelConfigDict.Add(bw.id, bw);
                }
                break;
            case "BigWheelChanceConfigList":
                bigWheelChanceConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelChanceConfig>("data/BigWheelChanceConfigList");
                break;
            case "BigWheelDengColorsConfigList":
                bwdColorsConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelDengColorsConfig>("data/BigWheelDengColorsConfigList");
                break;
            case "BigWheelBroadCastConfigList":
                bwBroadCastConfigList = ReflectionUtils.ReadXmlTest_SerializeData<BigWheelBroadCastConfig>("data/BigWheelBroadCastConfigList");
                // The chance total is derived from this list, so it is recomputed for the version
                // already set.
                initBroadCast(curCompetition_version);
                break;
            case "CompetitionConfigList":
                competitionConfigList = ReflectionUtils.ReadXmlTest_SerializeData<CompetitionConfig>("data/CompetitionConfigList");
                break; 
        }
    }
    /// <summary>
    /// Returns the instance set in Awake, or null if no Awake has run yet.
    /// </summary>
    public static UIBigWheelManager SharedUIBigWheelManager()
    {
        return instance;
    }

    void Start()
    {

    }
    public void RegisterInf(UIBigWheelInf inf)
    {
        mInf = inf;
    }
    /// <summary>
    /// Picks a random wheel entry for version cv. The per-version list must be built first, because
    /// the candidate filter below reads it.
    /// </summary>
    public void init(int cv,int rewardNums=1,bool clearStar=false)//cv  赛事版本  
    {
        curCompetition_version = cv;
        RewardNums = rewardNums;
        MakeCurCompetitionVersionBigWheelConfigList(curCompetition_version);

        for (int i = 0; i < competitionConfigList.Count; i++)
        {
            // The competition config is chosen by list index rather than by a field, so index cv
            // supplies the free-item strings. If cv is not a valid index, both free-item lists
            // keep their earlier contents.
            if (i != cv) continue;
            string s = competitionConfigList[i].freeitem_ids;
            // Each comma-separated piece must parse as an int, e.g. "3,7" gives 3 and 7; an empty
            // or non-numeric piece makes int.Parse throw.
            string[] sa = s.Split(',');

            freeitemidList = new List<int>();
            for (int j = 0; j < sa.Length; j++)
            {
                freeitemidList.Add(int.Parse(sa[j]));
            }

            string s2 = competitionConfigList[i].freeitem_needNums;

            string[] sa2 = s2.Split(',');
            freeitemuseNumList = new List<int>();
            for (int j = 0; j < sa2.Length; j++)
            {
                freeitemuseNumList.Add(int.Parse(sa2[j]));
            }
        }
        initBroadCast(cv);

        List<BigWheelConfig> bigWheelConfigList2 = new List<BigWheelConfig>();

        for (int i = 0; i < curcompetition_version_bigwheelconfigList.Count; i++)
        {
            // An entry is skipped only when it is marked single ("Y") and the player already owns
            // at least one of its reward item. Owned entries that are not single stay candidates.
            if (ItemManager.instance.GetItem((ItemID)curcompetition_version_bigwheelconfigList[i].rewarditem_id).Count > 0 && curcompetition_version_bigwheelconfigList[i].ifsingle.Equals("Y"))
            {
                continue;
            }
            else
            {
                bigWheelConfigList2.Add(curcompetition_version_bigwheelconfigList[i]);
            }
        }

        // With no candidate left the method returns early: bigWheelCfgId keeps its old value and
        // nothing is saved, although the version, free items and broadcast total were already
        // updated.
        if (bigWheelConfigList2.Count == 0)
        {
            Debug.LogError("玩家奖品都获得了，无法随机显示");
            return;
        }

        // Integer Random.Range excludes its upper bound, so with candidate ids 5 and 7, v is 0 or
        // 1 and each id has equal odds.
        int v = Random.Range(0, bigWheelConfigList2.Count);

        bigWheelCfgId = bigWheelConfigList2[v].id;
        PlayerUtils.Save("BigWheelCompetitionVersion." + curCompetition_version, bigWheelCfgId + "");
        if(clearStar){
            // The star counter of the chosen entry is reset only when asked.
            PlayerUtils.Save("BigWheelManager." + bigWheelCfgId, 0);
        }
    }


    /// <summary>
    /// Leaves allBroadCastchance untouched when broadcasting is off.
    /// </summary>
    private void initBroadCast(int cv)
    {
        if (isUseBroadCast)//如果要使用广播功能
        {
            allBroadCastchance = 0;
            for (int i = 0; i < bwBroadCastConfigList.Count; i++)
            {
                if (bwBroadCastConfigList[i].competition_version == cv)
                    allBroadCastchance += bwBroadCastConfigList[i].chance;
            }
        }
    }
    //传进来的赛事版本号和抢一般人物对应的奖品修改显示
    public void init(int cv,int rewarditemid ,int rewardNums=1)//cv  赛事版本  
    {
        // Unlike the random overload, this one chooses the entry by reward item and saves the id
        // before parsing the free-item lists; when nothing matches, id 0 is saved.
        curCompetition_version = cv;
        RewardNums = rewardNums;
        MakeCurCompetitionVersionBigWheelConfigList(curCompetition_version);
        bigWheelCfgId = GetBigWheelCfgId(curCompetition_version, rewarditemid);
        PlayerUtils.Save("BigWheelCompetitionVersion." + curCompetition_version, bigWheelCfgId + "");

        for (int i = 0; i < competitionConfigList.Count; i++)
        {
            if (i != cv) continue;
            string s = competitionConfigList[i].freeitem_ids;
            string[] sa = s.Split(',');

            freeitemidList = new List<int>();
            for(int j=0;j<sa.Length;j++)
            {
                freeitemidList.Add(int.Parse(sa[j]));
            }

            string s2 = competitionConfigList[i].freeitem_needNums;
          
            string[] sa2 = s2.Split(',');
            freeitemuseNumList = new List<int>();
            for (int j = 0; j < sa2.Length; j++)
            {
                freeitemuseNumList.Add(int.Parse(sa2[j]));
            }
        }

       initBroadCast(cv);
    }
    /// <summary>
    /// Searches the full list and returns the id of the first entry matching both version and
    /// reward item, or 0 when none matches; callers still use that 0 as an id.
    /// </summary>
    private int GetBigWheelCfgId(int cv, int rewarditemid)
    {
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            if (bigWheelConfigList[i].competition_version == cv && bigWheelConfigList[i].rewarditem_id == rewarditemid)
            {
                return bigWheelConfigList[i].id;
            }
        }
        return 0;
    }
    /// <summary>
    /// Zeroes the star counter of the entry matching version and reward item; with no match, the
    /// key for id 0 is written.
    /// </summary>
    public void clearStars(int cv ,int rewarditemid)
    {
        int bigWheelCfgId =  GetBigWheelCfgId(cv,rewarditemid);
        PlayerUtils.Save("BigWheelManager." + bigWheelCfgId, 0);
    }

    /// <summary>
    /// Zeroes the star key of every loaded entry, whatever its version.
    /// </summary>
    public void clearAllStars()
    {
        foreach (BigWheelConfig bw in bigWheelConfigList)
        {
            PlayerUtils.Save("BigWheelManager." + bw.id, 0);
        }
    }

    /// <summary>
    /// Rebuilds the per-version list from scratch and keeps config order.
    /// </summary>
    private void MakeCurCompetitionVersionBigWheelConfigList(int competition_version)
    {
        curcompetition_version_bigwheelconfigList = new List<BigWheelConfig>();
        for (int i = 0; i < bigWheelConfigList.Count; i++)
        {
            if (bigWheelConfigList[i].competition_version == competition_version)
            {
                curcompetition_version_bigwheelconfigList.Add(bigWheelConfigList[i]);
            }
        }
    }


}
