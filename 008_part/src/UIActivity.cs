/*
 * Runs the activity menu panel. The static Show opens the panel through GameHelper and then calls
 * init on the instance stored in Awake, so Awake must have run by then. Choosing fish opens the
 * introduction panel with a start callback, while shooting opens it with none. Starting fish
 * charges coins, sets two saved game values, saves, closes this panel and ends endless mode.
 */
using System;
using System.Linq;
using UnityEngine;
using UILib;

public class UIActivity : MonoBehaviour 
{
    private const string c_name = "UIActivity";
    public static UIActivity instance;
    public int m_coinCost;



    public void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        instance.init();
    }

    private void init()
    {

    }

    public void OnClickFish()
    {
        UIActivityIntroduction.Show(TypeActivity.Fish, callback_startGame);
    }
    public void OnClickShoot()
    {
        UIActivityIntroduction.Show(TypeActivity.Shoot, null);
    }

    private void callback_startGame()
    {
        setFishVal();
        UIManager.instance.HidePanel(c_name, false);
        ModelLevelUIController.ModelLevelImpl.EndEndless();
    }

    private void setFishVal()
    {
        // The charge is the lesser of m_coinCost and the coin balance. For example, a cost of 100
        // with 60 coins starts with 60 and spends 60, so the spend never exceeds the balance that
        // was read.
        ShipManager.instance.setStartCoins(Mathf.Min(m_coinCost, ItemManager.instance.GetItem(ItemID.COIN).Count));
        LogSender.SaveIntentPayInfo(PayReason.FEATURE, 2, -1, -1, PayPos.FISH_UI, "");
        ItemManager.instance.UseItem(ItemID.COIN, Mathf.Min(m_coinCost, ItemManager.instance.GetItem(ItemID.COIN).Count));
        ShipManager.instance.setCurrentShipByItemID(1300);
        // clear Val
        GameDataManager.setVal(G_DataType.shootFishActivity, -1);

        // set is Fish
        GameDataManager.setVal(G_DataType.noEndLess, 1);

        DataController.instance.SaveGameData();
    }

    public void OnClickStrenthen()
    {
        UIStrenthen.Show();
    }

    public void OnClickScore()
    { 
    
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
        UIMain.Show();
    }
}
