/*
 * VIP purchase panel: lists the VIP perks and compares the VIP present item, a gun or a pet, with
 * the player's equipped gear. It then shows either a buy button or an owned tip. Show opens the
 * panel, stores the pay position, sets its z depth, and subscribes refresh callbacks on the gun,
 * pet and VIP managers. It then plays the tweens and refreshes everything. Hide removes those same
 * three callbacks before hiding. Buying goes through VIPManagerY.BuyVIP, and OnBuyVip unlocks VIP
 * and congratulates only when the purchase succeeded.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class VIPPanel : MonoBehaviour
{
    /// <summary>
    /// Key used by Show, Hide and MovePanel through UIManager; PanelName exposes it to other code.
    /// </summary>
    private const string m_name = "YVIPPanel";

    public static string PanelName
    {
        get
        {
            return m_name;
        }
    }

    /// <summary>
    /// Passed to MovePanelZ on every Show.
    /// </summary>
    public float m_uiDepth = -1000;

    private const float m_originalOffset = 0;

    public PayPosCustom m_payPos;

    public string m_stringExpAdd = "军功获取+";
    public string m_stringCoinAdd = "金币获取+";
    public string m_stringClearLevel = "开启扫荡功能";
    public string m_stringFreeRevive = "免费死亡复活+";
    public string m_strngUnlock = "购   买";
    public string m_stringCongratulation = "恭喜你，购买成功";


    public ButtonPayConfig m_unlockPay;
    public Text m_expText;
    public Text m_coinText;
    public Text m_clearLevelText;
    public Text m_reviveText;

    public Image[] m_presentRankImage;
    public DataCompare m_damageCompare;
    public DataCompare m_firingRateCompare;
    public DataCompare m_accurateCompare;

    public GameObject m_buyButton;
    public GameObject m_haveTip;

    public SimpleTweenAni[] m_simpleTweenAnimArr;

    public UIModelHelper m_model;

    public static VIPPanel instance;
    void Awake()
    {
        instance = this;
    }

    public static void Show(PayPosCustom paypos)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        instance.m_payPos = paypos;
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);

        // Each Show adds these three callbacks and Hide removes the same three, so Show and Hide
        // should stay paired.
        GunManager.instance.AddListenerOnGun(instance.RefreshPresentInfo);
        PetManagerY.instance.AddListenerOnPet(instance.RefreshPresentInfo);
        VIPManagerY.instance.AddListener(instance.RefreshButton);
        instance.Init();
        instance.Refresh();
    }
    void Init()
    {
        for (int i = 0; i < m_simpleTweenAnimArr.Length; i++)
        {
            m_simpleTweenAnimArr[i].PlayForwaed();
        }
    }
    public static void Hide()
    {
        // Before removing the callbacks, Hide notifies GameWinPanel when that panel exists.
        if (GameWinPanel.instance != null) GameWinPanel.instance.TestAddVIPEXP();
        GunManager.instance.RemoveListenerOnGun(instance.RefreshPresentInfo);
        PetManagerY.instance.RemoveListenerOnPet(instance.RefreshPresentInfo);
        VIPManagerY.instance.RemoveListener(instance.RefreshButton);
        UIManager.instance.HidePanel(m_name, true);
    }

    private void Refresh()
    {
        RefreshPanelInfo();
        RefreshPresentInfo();
        RefreshButton();
    }
    private void RefreshPanelInfo()
    {
        m_clearLevelText.text = m_stringClearLevel;
        // Text is joined directly; with a coin rate of 30, the coin label ends in "30%".
        m_reviveText.text = m_stringFreeRevive + VIPManagerY.instance.vipData.m_reviveTimes;
        m_expText.text = m_stringExpAdd + VIPManagerY.instance.vipData.m_expAddRate + "%";
        m_coinText.text = m_stringCoinAdd + VIPManagerY.instance.vipData.m_coinAddRate + "%";
    }

    private void RefreshPresentInfo()
    {
        int presentID = VIPManagerY.instance.vipData.m_presentID;
        Item iPresentItem = ItemManager.instance.GetItem(presentID);
        string presentItemSpriteName = iPresentItem.spriteName;
        //卡的rank数组
        string rank = "";

        // These stay 0 when the present or the equipped gear does not meet the checks below, so
        // the comparison then starts from 0.
        int currentMaxDamage = 0;
        int currentMaxFiringRate = 0;
        int currentMaxCritRate = 0;

        int maxDamage = 0;
        int maxFiringRate = 0;
        int maxCritRate = 0;

        // A present id counts as a gun only with the "gun" tag and an id of at least 1100; the pet
        // branch uses the "pet" tag and 31.
        if (iPresentItem.tag.Equals("gun") && presentID >= 1100)
        {
            //获取VIP里提供的卡
            GunData gunData = GunManager.instance.GetGunDataByItemID(presentID);
            //卡的rank数组
            rank = gunData.m_rank[gunData.Iitem.Level - 1];
            // Stat arrays are indexed by Level - 1, so a level 1 item reads index 0.
            maxDamage = gunData.m_damage[gunData.Iitem.Level - 1];
            maxCritRate = gunData.m_CRI[gunData.Iitem.Level - 1];
            maxFiringRate = gunData.m_firingRate[gunData.Iitem.Level - 1];

            // The equipped values are filled only when both the main and side weapon ids pass the
            // same 1100 check.
            if (GunManager.MainWeaponID >= 1100 && GunManager.SideWeaponID >= 1100)
            {
                //装备中的主副攻击力
                Item mainWeapon = ItemManager.instance.GetItem(GunManager.MainWeaponID);
                Item sideWeapon = ItemManager.instance.GetItem(GunManager.SideWeaponID);
                // Compares against the lower-level weapon and picks main on a tie. With main at
                // level 5 and side at level 3, the side weapon's stats are used.
                GunData equippedGunData = new GunData();
                //装备中主副卡，攻击力较低的那个
                if (sideWeapon.Level < mainWeapon.Level)
                {
                    equippedGunData = GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID);
                }
                else
                {
                    equippedGunData = GunManager.instance.GetGunDataByItemID(GunManager.MainWeaponID);
                }

                currentMaxDamage = equippedGunData.m_damage[equippedGunData.Iitem.Level - 1];
                currentMaxCritRate = equippedGunData.m_CRI[equippedGunData.Iitem.Level - 1];
                currentMaxFiringRate = equippedGunData.m_firingRate[equippedGunData.Iitem.Level - 1];
            }
        }
        else if (iPresentItem.tag.Equals("pet") && presentID >= 31)
        {
            //获取VIP里提供的宠物
            PetData petData = PetManagerY.instance.GetPetData(presentID);
            //卡的rank数组
            rank = petData.m_rank[petData.Iitem.Level - 1];
            maxDamage = petData.m_damage[petData.Iitem.Level - 1];
            // For pets, m_coolDown fills the value that m_accurateCompare shows.
            maxCritRate = petData.m_coolDown[petData.Iitem.Level - 1];
            maxFiringRate = petData.m_firingRate[petData.Iitem.Level - 1];

            if (PetManagerY.EquippedPetItemID >= 31)
            {
                //装备中的宠物攻击力
                PetData equippedPetData = PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID);
                currentMaxDamage = equippedPetData.m_damage[equippedPetData.Iitem.Level - 1];
                currentMaxFiringRate = equippedPetData.m_firingRate[equippedPetData.Iitem.Level - 1];
                currentMaxCritRate = equippedPetData.m_coolDown[equippedPetData.Iitem.Level - 1];
            }
        }

        m_model.init(VIPManagerY.instance.vipData.m_presentID, false);

        // One image per rank character: a two-character rank shows the first two images and hides
        // the rest, and an empty rank hides them all.
        for (int i = 0; i < m_presentRankImage.Length; i++)
        {
            if (i < rank.Length)
            {
                m_presentRankImage[i].gameObject.SetActive(true);
                ImageUtil.SetSprite(m_presentRankImage[i], ImageShareManager.instance.GetRankSpriteName(rank[i]));
            }
            else
            {
                m_presentRankImage[i].gameObject.SetActive(false);
            }
        }
        m_damageCompare.Init(currentMaxDamage, maxDamage, 999f);
        m_firingRateCompare.Init(currentMaxFiringRate, maxFiringRate, 999f);
        m_accurateCompare.Init(currentMaxCritRate, maxCritRate, 999f);
    }
    private void RefreshButton()
    {
        // Both are hidden first so that exactly one of them ends up visible.
        m_buyButton.SetActive(false);
        m_haveTip.SetActive(false);
        // A count of zero or less counts as not owned, which offers the diamond purchase using the
        // configured payID.
        if (VIPManagerY.instance.Iitem.Count <= 0)
        {
            m_buyButton.SetActive(true);
            m_unlockPay.init(VIPManagerY.instance.vipData.m_payID, () => true, m_strngUnlock, " ", TypeButtonPay.diamond);
        }
        else
        {
            m_haveTip.SetActive(true);
        }
    }

    private void MovePanel(float offset)
    {
        UIManager.instance.MovePanel(m_name, offset);
    }

    public void OnClickUnlockVIP()
    {
        // Passes the position stored by Show, and OnBuyVip receives the result.
        VIPManagerY.instance.BuyVIP(m_payPos, OnBuyVip);
    }
    public void OnClose()
    {
        OnClickClose();
    }
    public void OnClickClose()
    {
        Hide();
    }
    void OnBuyVip(bool state)
    {
        // A failed or cancelled purchase leaves VIP state and the panel unchanged.
        if (!state)
        {
            return;
        }
        VIPManagerY.instance.UnlockVIP();

        UIManager.instance.showAlertTip(m_stringCongratulation);
    }

}
