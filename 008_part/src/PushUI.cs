/*
 * Presents a panel that offers the player one item to buy or upgrade, either on the resurrect page
 * after dying or as a pay dialog. Show and ShowPageAsPayDialog open the panel and call init, which
 * picks the item, its type and its pay data, then Refresh draws the buttons and model from those
 * fields. The item-event and click handlers read the same fields, so they act on whatever init
 * last chose. OnClose decides where play goes next: back to the paused run, out of the run through
 * the result flow, or to the menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class PushUI : MonoBehaviour {

    const string c_name = "PushPanel";

    /// <summary>
    /// Set only in Awake, so the static Show methods work only once the panel object has woken.
    /// </summary>
    public static PushUI instance;

    /// <summary>
    /// m_item, m_type and m_payData are set together by init and its helpers and read by every
    /// refresh and click handler.
    /// </summary>
    public Item m_item;
    PushPageType m_pageType;
    PushType m_type;
    bool m_isWin;

    //item
    public UIModelHelper m_model;
    //element
    public Text m_labelMessage;

    public ButtonPayConfig m_buttonContinue;
    public string m_stringContinueFree;
    public string m_stringContinueVIP;
    public string m_stringContinue;

    public ButtonPayConfig m_buttonBuy;
    public string m_stringBuy;
    public string m_stringUpgradeMax;
    public string m_stringUpgrade;

    /// <summary>
    /// Pay config of the chosen item; null when its type or tag has no matching manager lookup.
    /// </summary>
    IPayData m_payData;

    GuidManager mGuidManager;

    /// <summary>
    /// True only when opened through ShowPageAsPayDialog; it makes OnClose resume the game instead
    /// of ending the run.
    /// </summary>
    bool m_isPayDialog;

    /// <summary>
    /// Read once per init and compared with 3 in BackFromResurrect to choose a flag for the reward
    /// call.
    /// </summary>
    int m_endlessType;

    public void Awake()
    {
        instance = this;

        mGuidManager = GetComponent<GuidManager>();
    }

	public static void Show(PushPageType pageType, PushType type, int itemID, bool isWin = false, int depth = -1)
	{
		GameHelper.ShowPanelExpand (UIManager.instance, c_name);
		instance.init (pageType, type, itemID, isWin);
	}

    /// <summary>
    /// Order matters. The Resurrect page picks its item first, then initGuidManager may replace
    /// m_type, m_item and m_payData with Role_00's, and Refresh runs last so the buttons and model
    /// show the final choice.
    /// </summary>
    void init(PushPageType pageType, PushType type, int itemID, bool isWin = false, bool isPayDialog = false)
    {
        m_isWin = isWin;
        m_pageType = pageType;
        m_isPayDialog = isPayDialog;

        // Cached here because BackFromResurrect needs it after the run has ended.
        m_endlessType = GameDataManager.getVali(G_DataType.ENDLESS_Type, false); 

        if (m_pageType == PushPageType.Resurrect)
        {
            // The resurrect page ignores the caller's type and itemID and chooses its own item.
            initTypeItemID();
        }
        else
		{
            m_item = ItemManager.instance.GetItem(itemID);
            m_type = type;
            // Maps the requested type to the manager holding its pay config; an unlisted type
            // leaves m_payData null.
            switch (m_type)
            {
                case PushType.Role:
                    m_payData = RoleManager.instance.getRoleAttr(m_item.itemId);
                    break;
                case PushType.Equip:
                    m_payData = EquipmentManage.instance.getEquipmentByItemID(m_item.itemId);
                    break;
                case PushType.Ship:
                    m_payData = ShipManager.instance.getShipConfigByItemID(m_item.itemId);
                    break;
                case PushType.Hat:
                    m_payData = HatManager.instance.getHatConfigByItemID(m_item.itemId);
                    break;
                case PushType.Backpack:
                    m_payData = BackpackManager.instance.getBackpackConfigByItemID(m_item.itemId);
                    break;
                case PushType.Pet:
                    m_payData = PetManager.instance.GetPetAttribute(m_item.itemId);
                    break;
                default:
                    m_payData = null;
                    break;
            }
		}        

        initGuidManager();

        Debug.Log(" pushui : type "+m_type);        
        Refresh();
    }

    /// <summary>
    /// Listeners exist only while the panel is enabled, so a hidden panel gets no refreshes; each
    /// add is matched in OnDisable so a re-shown panel does not hold the handler twice.
    /// </summary>
    public void OnEnable()
    {
        //add event listener
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnDisable()
    {
        //remove event listener
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
        // Upgrades of other items are ignored. If the guide is on step 1, upgrading the shown item
        // moves the guide on before the buttons are redrawn with the new level.
        if ((int)e.itemId == m_item.itemId)
        {
            if (mGuidManager != null)
            {
                if (mGuidManager.isGuiding() && mGuidManager.isCurStep(1))
                {
                    mGuidManager.ShowNextStep();
                }
            }
            Refresh();
        }
    }

    void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent e = (ItemCountChangeEvent)evt;
        // A count change only redraws when it concerns the shown item.
        if ((int)e.itemId == m_item.itemId)
        {
            Refresh();
        }
    }

    /// <summary>
    /// Chooses what the resurrect page offers. If the current role is below its max level, e.g.
    /// level 3 of 10, its upgrade is offered; otherwise one item is drawn at random from the
    /// not-yet-bought backpacks, equipment and pets, and with none left it falls back to the
    /// current role.
    /// </summary>
    void initTypeItemID()
    {
        RoleAttr roleAtt = RoleManager.instance.getRoleAttr(RoleManager.instance.curRoleID);
        if (roleAtt.Iitem.Level < roleAtt.getMaxLevel())
        {
            m_type = PushType.Role;
            m_item = roleAtt.Iitem;
            m_payData = RoleManager.instance.getRoleAttr(roleAtt.itemID);
        }
        else
        {
            List<int> list = new List<int>();
            list.AddRange(BackpackManager.instance.getNotBuyList());
            list.AddRange(EquipmentManage.instance.getNotBuyList());
            list.AddRange(PetManager.instance.getNotBuyList());
            
            if (list.Count > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so a list of 4 gives an
                // index from 0 to 3.
                m_item = ItemManager.instance.GetItem(list[UnityEngine.Random.Range(0, list.Count)]);
                // The item's tag decides type and pay lookup; an unknown tag keeps the previous
                // m_type and sets m_payData null.
                switch (m_item.tag)
                {
                    case "role":
                        m_type = PushType.Role;
                        m_payData = RoleManager.instance.getRoleAttr(m_item.itemId);
                        break;
                    case "equipment":
                        m_type = PushType.Equip;
                        m_payData = EquipmentManage.instance.getEquipmentByItemID(m_item.itemId);
                        break;
                    case "ship":
                        m_type = PushType.Ship;
                        m_payData = ShipManager.instance.getShipConfigByItemID(m_item.itemId);
                        break;
                    case "hat":
                        m_type = PushType.Hat;
                        m_payData = HatManager.instance.getHatConfigByItemID(m_item.itemId);
                        break;
                    case "backpack":
                        m_type = PushType.Backpack;
                        m_payData = BackpackManager.instance.getBackpackConfigByItemID(m_item.itemId);
                        break;
                    case "pet":
                        m_type = PushType.Pet;
                        m_payData = PetManager.instance.GetPetAttribute(m_item.itemId);
                        break;
                    default:
                        m_payData = null;
                        break;
                }
            }
            else
            {
				m_type = PushType.Role;
                m_item = roleAtt.Iitem;
                m_payData = RoleManager.instance.getRoleAttr(roleAtt.itemID);
            }
        }
    }

    /// <summary>
    /// While the current role is Role_00 at level 1, that role replaces whatever init picked and
    /// the guide moves to its next step.
    /// </summary>
    void initGuidManager()
    {
        RoleAttr roleAtt = RoleManager.instance.getRoleAttr(RoleManager.instance.curRoleID);
        if (roleAtt.Iitem.itemId == (int)ItemID.Role_00
            && roleAtt.Iitem.Level == 1)
        {
            m_type = PushType.Role;
            m_item = ItemManager.instance.GetItem((int)ItemID.Role_00);
            m_payData = roleAtt;
            mGuidManager.ShowNextStep();
        }
    }

    void Refresh()
    {
        RefreshButton();
        RefreshMessage();
        RefreshModel();
    }

    /// <summary>
    /// Only the resurrect page sets up the buttons; other page types leave them as they were.
    /// </summary>
    void RefreshButton()
    {
        switch (m_pageType)
        {
            case PushPageType.Resurrect:
                {
                    bool isFree = false;
                    // The Continue button's config is built here: no fragment purchase, priced at
                    // the current resurrect cost in diamonds.
                    PayConfigItem payConfigResurrect = new PayConfigItem();
                    payConfigResurrect.buyInFragmentId = -1;
                    payConfigResurrect.priceInDiamond = LTUIInterface.instance.getResurrectCost();
                   
                    string strConfig;

                    // A free resurrect or at least one Prop_00 in stock makes continuing free;
                    // failing that, a VIP resurrect is also free; otherwise it is the paid
                    // continue.
                    if (LTUIInterface.instance.CanFreeResurrect() || (ItemManager.instance.GetItem(ItemID.Prop_00).Count > 0)) // 复活道具
                    {
                        strConfig = m_stringContinueFree;
                        isFree = true;

                    }
                    else if(VIPManager.canResurrect())
                    {
                        strConfig = m_stringContinueVIP;
                        isFree = true;
                    }
                    else 
                    {
                        strConfig= m_stringContinue;
                        
                    }
                    // The predicate is true only in the paid case; it reads isFree through the
                    // lambda's capture.
                    m_buttonContinue.init(payConfigResurrect, () => (!isFree), strConfig, strConfig, TypeButtonPay.BillPriceInDiamond);

                    // An owned item gets the upgrade config for its current level, with a
                    // predicate that turns false at max level; an unowned item gets its unlock
                    // config with a predicate that is always true.
                    if (m_payData.isGet())
                    {
                        m_buttonBuy.init(m_payData.getPayConfigIDUpgradeByLevel(GameHelper.getLevel(m_payData)), () => (!GameHelper.isMaxLevel(m_payData)), m_stringUpgrade, m_stringUpgradeMax, TypeButtonPay.BillPriceInDiamond);
                    }
                    else
                    {
                        m_buttonBuy.init(m_payData.getPayConfigIDUnlock(), () => true, m_stringBuy, null, TypeButtonPay.BillPriceInDiamond);
                    }

                    break;
                }
        }
    }

    void RefreshModel()
    {
        m_model.init(m_item.itemId);
    }

    void RefreshMessage()
    {

    }

    public void OnClickBuy()
    {
        // A role never goes through dealPay: the click opens the in-game upgrade view only when
        // the role is owned and below max level, and otherwise does nothing. The guide flag is
        // passed only on the resurrect page.
        switch(m_type)
        {
            case PushType.Role:
            bool isGuideing = false;
                if (m_pageType == PushPageType.Resurrect)
                {
                    isGuideing = mGuidManager.isGuiding();
                }

                if (((IItemData)m_payData).Iitem.Level < m_payData.getMaxLevel() && m_payData.isGet())
                {
                    UpgradeInGame.Show(((IItemData)m_payData).Iitem.itemId, isGuideing);
                }            
            return;
        }

        // Other types: owned and below max starts a paid upgrade, not owned starts a paid unlock,
        // owned at max does nothing.
        if (m_payData.isGet() && !GameHelper.isMaxLevel(m_payData))
        {
            GameHelper.dealPay(m_payData, DealReason.Upgrade, PayPosCustom.DieFrontReUpgrade);
        }
        else if(!m_payData.isGet())
        {
            GameHelper.dealPay(m_payData, DealReason.Unlock,PayPosCustom.DieFrontReUpgrade);
        }
    }

    public void OnClickContinue()
    {
        // Any running guide is ended before continuing, on every page type.
        if (mGuidManager != null && mGuidManager.isGuiding())
        {
            mGuidManager.SetEnd();
        }

        switch (m_pageType)
        {
            case PushPageType.Resurrect:
                DebugLog.SendButtonLog(ButtonID.复活按钮, "");
                // The intended prop use is recorded before the resurrection is paid for.
                LogSender.SaveIntentPayInfo(PayReason.USE_PROPS, (int)ItemID.Prop_00, RoleManager.instance.curRoleID, (int)PropItemRecordID.USED_IN_RESUME, PayPos.PushPageResurrectUI);
                LTUIInterface.instance.PayPlayerResurrection(false);

                break;
			default:
				OnClose();
				break;
        }
    }
	
    public void OnClose()
    {
        // On the resurrect page the panel cannot close while the guide runs.
        if (m_pageType == PushPageType.Resurrect)
        {
            if (mGuidManager != null && mGuidManager.isGuiding())
            {
                return;
            }
        }

        UIManager.instance.HidePanel(c_name);

        // A pay dialog returns to the paused run; the resurrect page leaves through
        // BackFromResurrect; any other page sets the pooled panel type to Result and loads the
        // menu with the win flag.
        if (m_isPayDialog)
        {
            LTUIInterface.instance.ResumeGame();
        }
        else
        {
            if (m_pageType == PushPageType.Resurrect)
            {
                BackFromResurrect();
            }
            else
            {
                //显示Result
                GameHelper.SetPoolPanelType(EPanelType.Result);

                LTUIInterface.instance.GotoMenuScene(m_isWin);
            }
        }
    }

    /// <summary>
    /// Ends the run after the resurrect page is closed. A non-negative MISSION_ID means a mission:
    /// the stored score is judged by challengeFailed and its target point drives the game-over
    /// reward shown in the result view. Otherwise the game-over panel opens and the run's score and
    /// distance go to ranking.
    /// </summary>
    private void BackFromResurrect()
    {
        GameRunUI.Hide();
        GameRunUI.instance.ShowTargetPanel(false);
        if (GameDataManager.getVali(G_DataType.MISSION_ID,false) >= 0)
        {
            int point = GameDataManager.getVali(G_DataType.RESULT_SCORE,false);
            Debug.LogError("point === "+point);
            ChallengeFailedResultMessage challResult = ModelLevelManager.instance.challengeFailed(point);
            GameOverMessage overMesage = ModelLevelManager.instance.gameOverAndGetReward(challResult.targetPoint, m_endlessType == 3, false, true);
            
            UIGameResult.Show(overMesage, false);
        }
        else
        {
            GameHelper.ShowPanelExpand(UIManager.instance, "GameOverPanel");

            RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd()); 
            //如果每局增加主角等级，要同步改GameOverUI里的排行榜计算方式
            RankManager.instance.SaveDistance((int)DynamicData.RunDistance);
        }
    }

	public static void Hide(bool destroy = false)
    {        
        Debug.Log("Hide PushUI");

        UIManager.instance.HidePanel( c_name ); 
    }


    public static void ShowPageAsPayDialog(PushType type, int itemId, int depth = -1)
    {
        if (depth < 0)
        {
            // With no depth given the panel sits 500 above the top panel, e.g. a top of 200 gives
            // 700.
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, depth);
        // Opened as a normal page with isPayDialog true, so OnClose resumes the game.
        instance.init(PushPageType.Normal, type, itemId, false, true);

    }
}
