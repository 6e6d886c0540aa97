/*
 * Fail screen for a run. Show opens the panel, asks for a server-side gift panel and then
 * initialises it. Initialising grants the run's experience and coin rewards, writes the run stats
 * into GameDataManager and sends the play log. Its buttons replay the level, return to the map, or
 * open purchase pages for a weapon or a pet.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class GameFailPanel : MonoBehaviour
{
    private const string m_name = "YFailPanel";
    private const PayPosCustom m_payPos = PayPosCustom.GameFailPanel;
    public GameObject m_infoPanel;

    public PushHelper m_push;

    public static GameFailPanel instance;
    private int m_coinAllNum;
    private int m_enemyDownNum;

    private void Awake()
    {
        instance = this;
    }

    public static void Show()
    {

        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);

        GiftManager.instance.ShowGiftPanelInAccountPanelByServerSide(GameDataManager.getVali(G_DataType.PlayMode, false), PayPosCustom.GameFailPanel);
        // Relies on Awake having set instance when the panel was shown.
        instance.init();
    }

    private void init()
    {
        m_coinAllNum = 0;
        m_enemyDownNum = 0;
        AddReward();
        UploadLog();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, true);
    }

    /// <summary>
    /// Experience is exp × m_enemyExpEach × rate, truncated to int. Coins are CurDaiBi × rate; for
    /// example, 100 coins at rate 1.5 gives 150. The scaled coin total is written back to CurDaiBi
    /// and added to the player's coins.
    /// </summary>
    void AddReward()
    {
        float expAddRate = PlayerManager.instance.GetExpAddRate();
        LevelData levelData = LevelManager.instance.GetCurrentLevelData();
        int exp = LTUIInterface.instance.GetEXPOfRank();
        // The rank experience value is also stored as the enemies-down statistic.
        m_enemyDownNum = exp;
        GameDataManager.setVal(G_DataType.EnemyDown, m_enemyDownNum);
        float playerExpAdd = exp * levelData.m_enemyExpEach * expAddRate;
        PlayerManager.instance.AddEXP((int)playerExpAdd);

        //Currency add
        float expAddRate2 = PlayerManager.instance.GetExpAddRate();
        float coinAdd = GameDataManager.getVali(G_DataType.CurDaiBi, false) * expAddRate2;
        m_coinAllNum = (int)coinAdd;
        GameDataManager.setVal(G_DataType.CurDaiBi, m_coinAllNum);
        ItemManager.instance.AddItem(ItemID.Coin, (int)coinAdd);
    }

    /// <summary>
    /// The score, pet and gun statistics must be stored before sendPlayLog, which sends them. A pet
    /// value of -1 means no pet was equipped.
    /// </summary>
    void UploadLog()
    {
        GameDataManager.setVal(G_DataType.ScoreOne, LTUIInterface.instance.GetPlayerRunScore());
        if (PetManagerY.instance.GetIsEquipPet())
        {
            GameDataManager.setVal(G_DataType.Pet, PetManagerY.EquippedPetItemID);
        }
        else
        {
            GameDataManager.setVal(G_DataType.Pet, -1);
        }
        GameDataManager.setVal(G_DataType.Gun, GunManager.MainWeaponID);
        AldeniaManager.instance.logSender.sendPlayLog(false);
    }

    void RefreshInfoPanelPos(){
	}

    /// <summary>
    /// 点击重玩的时候
    /// </summary>
    public void OnClickReplay()
    {
		GameRunUI.Hide();
		// Reloads the current level by its id, then closes this panel.
		LevelManager.instance.LoadLevel(LevelManager.instance.CurrentLevelID);
		Hide();
    }

    /// <summary>
    /// 点击返回按钮的时候
    /// </summary>
    public void OnClickBackToMap()
    {
		GameRunUI.Hide();
        ModelLevelUIController.ModelLevelImpl.GameToMapUI(false);
		Hide();
    }

    public void OnClickMainGunButton()
    {
        PushPanel.Show(GunManager.MainWeaponID, PayPosCustom.GameFailPanel);
        AldeniaManager.instance.logSender.SendPageLog(false, "失败界面", "武器按钮", "");

    }

    public void OnClickPet()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "失败界面", "宠物按钮", "");
        //本次出战了宠物，就展示本次出战的宠物
        if (PetManagerY.instance.GetIsEquipPet())
        {
            PushPanel.Show(PetManagerY.EquippedPetItemID, PayPosCustom.GameFailPanel);
        }
        //本次没有出战宠物，就随机展示一个宠物
        else
        {
            // Picks a random index from 0 to Count - 1 of the pet data.
            PushPanel.Show(PetManagerY.instance.PetDataDic[UnityEngine.Random.Range(0, PetManagerY.instance.PetDataDic.Count)].m_itemID, PayPosCustom.GameFailPanel);
        }
    }

}
