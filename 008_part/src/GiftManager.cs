/*
 * Tracks gift packs, which ones the player owns, and which gift panel to show. The instance getter
 * creates the manager lazily and runs Init, which loads gift rows from XML into a dictionary keyed
 * by item id, sets the owned flags from item counts and subscribes to item count changes. Gift
 * contents are flat id,count pairs; when every listed item is owned, the refresh methods grant the
 * gift item itself. Server string parameters drive weighted random gift panels, and
 * GetCurrentCountDownTick computes a cycling countdown from the time Init ran.
 */
using System;
using System.Collections.Generic;
using ZPStudio;
using Howin;
public class GiftManager
{
    public enum GiftType
    {
        Pet = (int)ItemIDCustom.PetGift,
    }

    private static GiftManager m_instance;

    private const string m_xmlName = "GiftInfo";
    /// <summary>
    /// Multicast callback invoked when the count of any of the four gift items 1140, 120, 40 or 121
    /// changes.
    /// </summary>
    private CallBack_Void m_callBack;
    private Dictionary<int, GiftData> m_giftDataDic = new Dictionary<int, GiftData>();
    private bool m_isBuyRoleGift = false;
    private bool m_isBuyGunGift = false;
    private bool m_isBuyPetGift = false;
    private bool m_isBuyPennyGift = false;
    
    public Dictionary<int, GiftData> GiftDataDic { get { return m_giftDataDic; } }

    /// <summary>
    /// The first access builds the manager and runs Init, so the XML load and the event
    /// subscription happen once per process.
    /// </summary>
    public static GiftManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GiftManager();
                m_instance.Init();
            }
            return m_instance;
        }
    }

    public bool IsBuyRoleGift
    {
        get { return m_isBuyRoleGift; }
    }

    public bool IsBuyGunGift
    {
        get { return m_isBuyGunGift; }
    }

    public bool IsBuyPetGift
    {
        get { return m_isBuyPetGift; }
    }

    #region countdown related
    /// <summary>
    /// Countdown lengths in minutes. The active length starts at the minimum, grows by the gap each
    /// time a countdown expires, and wraps back to the minimum after passing the maximum.
    /// </summary>
    public float m_minMinuteInCountDown = 5;
    public float m_maxMinuteInCountDown = 15;
    public float m_gapMinuteInCountDown = 5;
    private float m_currentMinute = 5;
    private long m_currentTick = 0;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole seconds.
        m_currentTick = DateTime.Now.Ticks / 10000000;
        m_currentMinute = m_minMinuteInCountDown;
        LoadXML();
        InitData();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void initLog()
    { 

    }
    #region data related
    /// <summary>
    /// Init the data state
    /// </summary>
    private void InitData()
    {
        Item item;
        // A gift counts as bought when its own item count is above zero. The flag it sets is
        // chosen by that item's tag.
        foreach(KeyValuePair<int,GiftData> kvp in m_giftDataDic)
        {
            item = ItemManager.instance.GetItem(kvp.Key);
            if (item.Count > 0)
            {
                if (item.tag.Equals("gunGift"))
                {
                    m_isBuyGunGift = true;
                }
                else if (item.tag.Equals("petGift"))
                {
                    m_isBuyPetGift = true;
                }
                else if ((item.tag.Equals("roleGift")))
                {
                    m_isBuyRoleGift = true;
                }
                else if (item.tag.Equals("firstGift"))
                {
                    m_isBuyPennyGift = true;
                }
            }
        }
    }

    private void OnItemCountChangeEvent(object sender, GameEvent ge)
    {
        ItemCountChangeEvent evt = (ItemCountChangeEvent)ge;
        Item item = ItemManager.instance.GetItem((int)evt.itemId);
        if (item == null)
            return;

        // Subscribers are told about any count change on these four gift items, even when nothing
        // else in this handler runs.
        if ((int)evt.itemId == 1140 || (int)evt.itemId == 120 || (int)evt.itemId == 40 || (int)evt.itemId == 121)
        {
            if (m_callBack != null)
            {
                m_callBack();
            }
        }
        // Branches are tried in order. A gun item of id 1100 or more rechecks the gun gift, a pet
        // of 31 or more the pet gift, and a role of 100 or more the role gift; each is skipped
        // once its gift is owned.
        if ((int)evt.itemId >= 1100 && item.tag !=null && item.tag.Equals("gun"))
        {
            if (m_isBuyGunGift)
                return;
            RefreshGunGiftInfo();
        }
        else if ((int)evt.itemId >= 31 && item.tag !=null && item.tag.Equals("pet"))
        {
            if (m_isBuyPetGift)
                return;
            RefreshPetGiftInfo();
        }
        else if ((int)evt.itemId >= 100 && item.tag !=null && item.tag.Equals("role"))
        {
            if (m_isBuyRoleGift)
                return;
            RefreshRoleInfo();
        }
    }

    /// <summary>
    /// Reads the even positions of gift 1140's pairs as item ids, so [1101,1,1102,1] checks 1101
    /// and 1102. The flag becomes true only if every id has a positive count; an empty list leaves
    /// it false.
    /// </summary>
    private void RefreshGunGiftInfo()
    {
        bool isFinish = false;
        List<int> idList = new List<int>();
        for (int j = 0; j < m_giftDataDic[1140].m_giftItem.Length/2; j++)
        {
            idList.Add(m_giftDataDic[1140].m_giftItem[2 * j]);
        }

        Item item=new Item();
        for (int i = 0; i < idList.Count; i++)
        {
            item = ItemManager.instance.GetItem(idList[i]);
            if (!(item.Count > 0))
            {
                isFinish = false;
                break;
            }
            else
            {
                isFinish = true;
            }
        }
        m_isBuyGunGift = isFinish;
        if (m_isBuyGunGift)
        {
            GameHelper.AddItemTo(ItemManager.instance, 1140, 1);
        }
    }

    private void RefreshPetGiftInfo()
    {
        bool isFinish = false;
        List<int> idList = new List<int>();
        for (int j = 0; j < m_giftDataDic[40].m_giftItem.Length / 2; j++)
        {
            idList.Add(m_giftDataDic[40].m_giftItem[2 * j]);
        }

        Item item = new Item();
        for (int i = 0; i < idList.Count; i++)
        {
            item = ItemManager.instance.GetItem(idList[i]);
            if (!(item.Count > 0))
            {
                isFinish = false;
                break;
            }
            else
            {
                isFinish = true;
            }
        }
        m_isBuyPetGift = isFinish;
        if (m_isBuyPetGift)
        {
            // Unlike the gun refresh, the pet gift item is only granted when it is not already
            // held.
            if (!(ItemManager.instance.GetItem(40).Count > 0))
                GameHelper.AddItemTo(ItemManager.instance, 40, 1);
        }
    }

    private void RefreshRoleInfo()
    {
        bool isFinish = false;
        List<int> idList = new List<int>();
        for (int j = 0; j < m_giftDataDic[120].m_giftItem.Length / 2; j++)
        {
            idList.Add(m_giftDataDic[120].m_giftItem[2 * j]);
        }

        Item item = new Item();
        for (int i = 0; i < idList.Count; i++)
        {
            item = ItemManager.instance.GetItem(idList[i]);
            if (!(item.Count > 0))
            {
                isFinish = false;
                break;
            }
            else
            {
                isFinish = true;
            }
        }
        m_isBuyRoleGift= isFinish;
        if (m_isBuyRoleGift)
        {
            if (!(ItemManager.instance.GetItem(120).Count > 0))
                GameHelper.AddItemTo(ItemManager.instance, 120, 1);
        }
    }
    #endregion


    #region Load xml
    /// <summary>
    /// 加载表格数据
    /// </summary>
    private void LoadXML()
    {
        // Dictionary.Add throws on a duplicate itemID. With a null list the dictionary stays
        // empty, and the direct lookups on 1140, 40, 120 and 121 elsewhere then throw.
        List<GiftConfig> list = ReflectionUtils.ReadXmlTest_SerializeData<GiftConfig>("data/" + m_xmlName);
        if(list != null)
        {
            for(int i=0;i<list.Count;i++)
            {
                GiftData temp = new GiftData();
                temp.m_itemID = list[i].itemID;
                temp.m_payID = list[i].payID;
                temp.m_tag =list[i].tag;
                temp.m_giftItem = GameHelper.AnalysisInt_IntStringToIntArr(list[i].giftItem.Split(','));
                temp.m_iconName = list[i].iconName;
                temp.m_price = list[i].price;
                m_giftDataDic.Add(temp.m_itemID, temp);
            }
        }
    }
    #endregion

    #region void callback
    /// <summary>
    /// Delegate.Combine allows the same handler twice, and Delegate.Remove drops only its last
    /// occurrence.
    /// </summary>
    public void AddListener(CallBack_Void callBack)
    {
        m_callBack = (CallBack_Void)Delegate.Combine(m_callBack, callBack);
    }

    public void RemoveListener(CallBack_Void callBack)
    {
        m_callBack = (CallBack_Void)Delegate.Remove(m_callBack, callBack);
    }
    #endregion

    #region package gift related
    /// <summary>
    /// 解锁机枪礼包
    /// </summary>
    public void UnlockGunGift()
    {
        // Grants the gift item if missing, marks the gun gift bought and unlocks every gun id in
        // its pairs. The pair counts are ignored.
        Item item = ItemManager.instance.GetItem(1140);
        if (!(item.Count > 0))
        {
            GameHelper.AddItemTo(ItemManager.instance, item.itemId, 1);
        }

        m_isBuyGunGift = true;
        int[] gunItems = m_giftDataDic[item.itemId].m_giftItem;
        for (int i = 0; i < gunItems.Length/2; i++)
        {
            GunManager.instance.UnlockGunByItemID(gunItems[2 * i]);
        }
    }


    /// <summary>
    /// 解锁人物礼包
    /// </summary>
    public void UnLockRoleGift()
    {
        Item item = ItemManager.instance.GetItem(120);
        if (!(item.Count > 0))
        {
            GameHelper.AddItemTo(ItemManager.instance, item.itemId, 1);
        }
        m_isBuyRoleGift = true;
        int[] roleItems = m_giftDataDic[120].m_giftItem;
        for (int i = 0; i < roleItems.Length/2; i++)
        {
            RoleManager.instance.UnLockRole(roleItems[2 * i]);
        }
    }

    /// <summary>
    /// 解锁宠物礼包
    /// </summary>
    public void UnlockPetGift()
    {
        Item item = ItemManager.instance.GetItem(40);
        if (!(item.Count > 0))
        {
            GameHelper.AddItemTo(ItemManager.instance, item.itemId, 1);
        }
        m_isBuyPetGift = true;
        int[] petItems = m_giftDataDic[40].m_giftItem;
        for (int i = 0; i < petItems.Length/2; i++)
        {
            PetManagerY.instance.UnLockPetByItemID(petItems[i * 2]);
        }
        // Equips a random owned pet only when no pet is equipped yet.
        if (!PetManagerY.instance.GetIsEquipPet())
        {
            PetManagerY.instance.SetEquipPetRandomFromGet();
        }
        
    }

    /// <summary>
    /// 解锁小额礼包
    /// </summary>
    public void UnlockPennyGift()
    {
        Item item = ItemManager.instance.GetItem(121);
        if (!(item.Count > 0))
        {
            GameHelper.AddItemTo(ItemManager.instance, item.itemId, 1);
        }
        m_isBuyPennyGift = true;
        // Unlike the other unlocks, this one adds each pair's item with its count instead of
        // unlocking by id.
        for (int i = 0; i < m_giftDataDic[item.itemId].m_giftItem.Length / 2; i++)
        {
            ItemManager.instance.AddItem(m_giftDataDic[item.itemId].m_giftItem[2 * i], m_giftDataDic[item.itemId].m_giftItem[2 * i + 1]);
        }
    }

    /// <summary>
    /// Keys equal m_itemID as set in LoadXML, so this scan finds the same entry a key lookup would.
    /// It returns null when none matches.
    /// </summary>
    public GiftData GetGiftData(int itemid)
    {
        GiftData data=null;
        foreach(KeyValuePair<int,GiftData> kvp in m_giftDataDic)
        {
            if (kvp.Value.m_itemID == itemid)
            {
                data = kvp.Value;
                return data;
            }
        }
        return data;
    }


    /// <summary>
    /// Returns the gifts whose own item count is zero or less, in dictionary order.
    /// </summary>
    public  List<GiftData> GetLeftGiftData()
    {
        List<GiftData> datalist = new List<GiftData>();
        foreach (KeyValuePair<int, GiftData> kvp in m_giftDataDic)
        {
            if (!(kvp.Value.Iitem.Count>0))
            {
                datalist.Add(kvp.Value);
            }
        }
        return datalist;
    }
    /// <summary>
    /// 根据礼包类型随机一个不同礼包 with param
    /// </summary>
    /// <param name="fromPanel"></param>
    public void RandomGiftPanel(string fromPanel,PayPosCustom pos,string backUpKey="")
    {
        // When every gift is owned, the pool falls back to all gifts except 121, so an owned gift
        // can still be offered. The index comes from HowinRandom.Range(0, count).
        List<GiftData> datalist = GetLeftGiftData();
        int num = 0;
        if (!(datalist.Count>0))
        {
            foreach (KeyValuePair<int, GiftData> kvp in instance.GiftDataDic)
            {
                if (kvp.Value.m_itemID != 121)
                {
                    datalist.Add(kvp.Value);
                }    
            }
        }
        HowinRandom ran = new HowinRandom();
        num = ran.Range(0, datalist.Count);
        int abc = datalist[num].m_itemID;
        if (abc == 120)
        {
            AldeniaManager.instance.logSender.SendPageLog(true, fromPanel, "人物礼包界面", backUpKey);
            RoleGiftPanel.Show(pos);
        }
        else if (abc == 1140)
        {
            AldeniaManager.instance.logSender.SendPageLog(true, fromPanel, "武器礼包界面", backUpKey);
            GunGiftPanel.Show(pos);
        }
        else if (abc == 40)
        {
            AldeniaManager.instance.logSender.SendPageLog(true, fromPanel, "宠物礼包界面", backUpKey);
            PetGiftPanel.Show(pos);
        }
        else if (abc == 121)
        {
            AldeniaManager.instance.logSender.SendPageLog(true, fromPanel, "小额礼包界面", backUpKey);
            PennyGiftPanel.Show(pos);
        }
    }

    #endregion

    /// <summary>
    /// 获取当前的countdown 时间戳 单位s
    /// </summary>
    /// <returns></returns>
    public float GetCurrentCountDownTick()
    {
        // Elapsed seconds since the base time. With 5, 15 and 5 minutes and 420 s elapsed: 420 >
        // 300, so 120 s remain in the count and the length becomes 10 minutes; 600 - 120 gives 480
        // s left.
        long deltaTick = (DateTime.Now.Ticks / 10000000) - m_currentTick;
        while (deltaTick > m_currentMinute * 60)
        {
            deltaTick -= (long)m_currentMinute * 60;
            m_currentTick += (long)m_currentMinute * 60;
            m_currentMinute += m_gapMinuteInCountDown;
            // Lengths cycle 5, 10, 15, then 20 exceeds 15 and resets to 5.
            if(m_currentMinute > m_maxMinuteInCountDown)
            {
                m_currentMinute = m_minMinuteInCountDown;
            }
        }
        return m_currentMinute * 60 - deltaTick;
    }

    public void ShowGiftPanelInAccountPanelByServerSide(int levelid,PayPosCustom paypos)
    {
        // LevelKey holds level,item,weight triples. Only triples for the current MyLevelId whose
        // item is unowned enter the draw: "3,1140,5,3,40,5" on level 3 with both unowned gives a
        // total weight of 10.
        string itemIDWithWeight = GameHelper.GetStringParam("LevelKey", "");
        if (string.IsNullOrEmpty(itemIDWithWeight))
            return;
        int[] temp = GameHelper.AnalysisInt_IntStringToIntArr(itemIDWithWeight.Split(','));
        List<int> itemIDs = new List<int>();
        List<int> itenWeights = new List<int>();
        int totalweight = 0;
        for (int i = 0; i < temp.Length / 3; i++)
        {
            if (temp[3 * i] == GameDataManager.getVali(G_DataType.MyLevelId))
            {
                Item item = ItemManager.instance.GetItem(temp[3 * i + 1]);
                if (!(item.Count > 0))
                {
                    itemIDs.Add(item.itemId);
                    itenWeights.Add(temp[3 * i + 2]);
                    totalweight += temp[3 * i + 2];
                }
            }
        }

        // 进行随机
        if (totalweight > 0)
        {
            int tempRandom = new HowinRandom().Range(0, totalweight);
            int tempindex = 0;
            int weight = itenWeights[tempindex];
            // The cumulative walk uses >=, so a roll equal to a running total moves on to the
            // next entry. For example, weights [3,2] with a roll of 3 pick index 1.
            while (tempRandom >= weight)
            {
                weight += itenWeights[++tempindex];
            }
            ShowGiftPanel(itemIDs[tempindex], paypos);
        }
    }

    /// <summary>
    /// Kept in memory only, so the pop-up limit is counted per session.
    /// </summary>
    private int m_timesMainPanelPopGiftPanel=0;
    public void SHowGiftPanelWhenBackToManByServerSide(PayPosCustom paypos)
    {
        string itemidStirng = GameHelper.GetStringParam("BackToMainPanelKey", "");
        if (string.IsNullOrEmpty(itemidStirng))
            return;

        //check times
        int temp1 = GameHelper.GetIntParam("MainPanelPushTimes", -1);
        // MainPanelPushTimes defaults to -1, so with the parameter unset, 0 >= -1 returns at once
        // and no panel pops.
        if (m_timesMainPanelPopGiftPanel >= temp1)
            return;
        m_timesMainPanelPopGiftPanel++;
        int[] temp = GameHelper.AnalysisInt_IntStringToIntArr(itemidStirng.Split(','));

        List<int> itemidlist = new List<int>();
        List<int> itemidweight = new List<int>();
        int totaWeight = 0;

        // BackToMainPanelKey holds item,weight pairs. Owned items are skipped, and a total weight
        // of zero shows nothing.
        for (int i = 0; i < temp.Length/2; i++)
        {
            Item item = ItemManager.instance.GetItem(temp[2 * i]);
            if (!(item.Count > 0))
            {
                itemidlist.Add(item.itemId);
                itemidweight.Add(temp[2 * i + 1]);
                totaWeight += temp[2 * i + 1];
            }
        }
        
        // 进行随机
        if (totaWeight > 0)
        {
            int tempRandom = new HowinRandom().Range(0, totaWeight);
            int tempindex = 0;
            int weight = itemidweight[tempindex];
            while (tempRandom >= weight)
            {
                weight += itemidweight[++tempindex];
            }
            ShowGiftPanel(itemidlist[tempindex],paypos);
        }
    }

    /// <summary>
    /// 通过服务器配置的礼包展示出对应面板
    /// </summary>
    /// <param name="itemid"></param>
    private void ShowGiftPanel(int itemid, PayPosCustom paypos)
    {
        // Only the four gift ids have panels; any other id shows nothing.
        if (itemid==120)
        {
            RoleGiftPanel.Show(paypos);
        }
            
        else if (itemid==1140)
        {
            GunGiftPanel.Show(paypos);
        }
            
        else if (itemid==40)
        {
            PetGiftPanel.Show(paypos);
        }
            
        else if (itemid==121)
        {
            PennyGiftPanel.Show(paypos);
        }
            
    }
}
