/*
 * Purchase or equip panel for a gun shown during a run. Show records the slot and gun id and then
 * calls Init. Init may swap the gun for another candidate, fills the model, description and pay
 * button, and shows the equip button only for unlocked guns. Buying or equipping puts the gun in a
 * slot, asks GameRunUI to change the gun, then resumes the game and closes the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GameGunBuy : MonoBehaviour
{
    const string m_name = "YGameGunBuy";
    public const PayPosCustom m_payPos = PayPosCustom.GameGunBuyPanel;
    public GameObject m_equipButton;
    public ButtonPayConfig m_unlockPay;
    public Text m_descriptionText;
    public GunData m_gunData;

    int m_gunPos;

    public static GameGunBuy instance;

    public UIModelHelper m_model;
    public int m_gunItemID = 1101;
    public string m_stringUnlock = "立即购买";
    public string m_stringBuySuccess = "恭喜您，购买成功";

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fields are set before Init because Init reads m_gunPos and m_gunItemID.
    /// </summary>
    public static void Show(int gunPos, int itemID=1101)
    {
        GameHelper.ShowPanelExpand(UIManager.instance,m_name, 0);
        instance.m_gunPos = gunPos;
        instance.m_gunItemID = itemID;
        instance.Init();
    }

    void Init()
    {
        // Here slot 1 means the main weapon and any other slot means the side weapon.
        int m_curGunItemID = m_gunPos == 1 ? GunManager.MainWeaponID : GunManager.SideWeaponID;

        // If the offered gun is already in that slot, the panel offers a random locked gun the
        // current rank can equip. If there is none, it offers a random equippable gun other than
        // the equipped ones.
        if (m_gunItemID == m_curGunItemID)
        {
            List<int> itemIDList = GunManager.instance.GetGunItemIDThatLockedYetCurrentRankCanEuip();
            if (itemIDList.Count > 0)
            {
                m_gunItemID = itemIDList[UnityEngine.Random.Range(0, itemIDList.Count)];
            }
            else
            {
                List<int> itemIDList2 = GunManager.instance.GetItemIDThatCanEquipExceptEquippedWeapon(GunPosType.NULL);
                m_gunItemID = itemIDList2[UnityEngine.Random.Range(0, itemIDList2.Count)];
            }
        }

        m_gunData = GunManager.instance.GetGunDataByItemID(m_gunItemID);
        
        m_model.init(m_gunItemID, false);
        m_descriptionText.text = m_gunData.m_introduce;
        // The pay button's callback reports whether the gun is still locked.
        m_unlockPay.init(m_gunData.m_unlockPayID, new CallBack_Bool_V(()=>{return !m_gunData.GetIsUnlock();}), m_stringUnlock, "", TypeButtonPay.Normal, 0);
        if (m_gunData.GetIsUnlock())
        {
            MusicManager.instance.PlayGunUnlock(m_gunItemID);
            m_equipButton.SetActive(true);
        }
        else
        {
            MusicManager.instance.PlayGunLock(m_gunItemID);
            m_equipButton.SetActive(false);
        }
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, true);
    }

    public void OnClickBuyGun()
    {
        // A count above zero means the gun is already owned, so the panel shows a tip and no
        // purchase starts.
        if (ItemManager.instance.GetItem(m_gunItemID).Count > 0)
        {
            UIManager.instance.showAlertTip("已购买");
            return;
        }
        PayTools.BuyItem(m_gunItemID, GunManager.instance.GetGunDataByItemID(m_gunItemID).m_unlockPayID, 1, PayPosCustom.GunBuySuccess, new CallBack_Void_B(OnBuyGun));
    }

	void OnBuyGun(bool state)
	{
		if(state == true)
		{
			UIManager.instance.showAlertTip(m_stringBuySuccess);
			MusicManager.instance.PlayGunUnlock(m_gunItemID);
			GunManager.instance.UnlockGunByItemID(m_gunItemID);
			// Here slot 0 means the main weapon; OnClickEquip uses the same rule.
			if (m_gunPos == 0)
			{
				GunManager.instance.SetMainWeaponItemID(m_gunItemID);
			}
			else
			{
				GunManager.instance.SetSideWeaponItemID(m_gunItemID);
			}
			GameRunUI.instance.OnClickChangeGun();
			OnClose();
		}
	}


    public void OnClickEquip()
    {
        if (m_gunPos == 0)
        {
			GunManager.instance.SetMainWeaponItemID(m_gunItemID);
        }
        else
        {
            GunManager.instance.SetSideWeaponItemID(m_gunItemID);
        }
		GameRunUI.instance.OnClickChangeGun();
        OnClose();
    }

    public void OnClose()
    {
        LTUIInterface.instance.ResumeGame();
        // Passing -1 clears the trial gun on every close path.
        GunManager.instance.SetTrialGunItemID(-1);
        Hide();
    }

}
