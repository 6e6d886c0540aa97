/*
 * Picks one item the player does not yet own at random from weighted pairs and shows a gun, pet or
 * VIP recommendation panel comparing it with what the player already has. After a successful
 * purchase it unlocks that item and calls the registered listeners. Init sets the item, pay id and
 * pay position that OnClickBuy later uses. OnBuy tells the item's kind by which recommendation
 * panel is active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class PushHelper : MonoBehaviour
{
    public GameObject m_gunRecommendPanel;// 枪械推荐栏
    public GunShowItemTools m_gunShowItem;
    public Image[] m_gunRank;
    public DataCompare m_gunDamageCompare;
    public DataCompare m_gunFiringRateCompare;
    public DataCompare m_gunAccurateCompare;
    public GameObject m_petRecommendPanel;// 宠物推荐栏
    public GunShowItemTools m_petShowItem;
    public Image[] m_petRank;
    public DataCompare m_petDamageCompare;
    public DataCompare m_petFiringRateCompare;
    public DataCompare m_petAccurateCompare;
    public GameObject m_vipRecommendPanel;// vip推荐栏

    /// <summary>
    /// Pay id for the chosen item, set by the Refresh method for its kind.
    /// </summary>
    int m_currentItemPayID;
    int m_currentItemID;

    PayPosCustom m_payPos;
    /// <summary>
    /// Multicast delegate managed by AddListener and RemoveListener and invoked after a successful
    /// purchase.
    /// </summary>
    CallBack_Void m_callBack;
    /// <summary>
    /// recommendInfo存储的是itemId 与这个itemId的推荐概率
    /// </summary>
    public void Init(int[] recommendInfo, PayPosCustom pos)
    {
        // The array is flat pairs of item id and weight, so a length of 0 or 1 holds no pair and
        // hides the panel. An odd trailing element is dropped by the integer division.
        if(recommendInfo == null || recommendInfo.Length/2 <= 0) 
        {
            this.gameObject.SetActive(false);
            return;
        }
        m_payPos = pos;
        this.gameObject.SetActive(true);

        // 重新计算概率
        List<int> targetItemList = new List<int>();
        float randomAll = 0f;
        Item tmpItem = new Item();
        // Owned items are skipped, and the kept pairs are copied in the same flat layout with
        // their weights summed as hundredths. For example, unowned pairs 1101,50 and 31,150 give
        // randomAll = 0.5 + 1.5 = 2.0.
        for (int i = 0; i < recommendInfo.Length / 2; ++i)
        {
            tmpItem = ItemManager.instance.GetItem(recommendInfo[2 * i]);
            if(tmpItem.Count > 0)// 排除已拥有的物品
            {
                continue;
            }
            targetItemList.Add(recommendInfo[2 * i]);
            targetItemList.Add(recommendInfo[2 * i + 1]);
            randomAll += (float)recommendInfo[2 * i + 1] / 100;
        } 
        // If every item is owned or the weights sum to zero, there is nothing to recommend.
        if(randomAll <= 0f)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // This is a cumulative walk. With the example, a value of 0.3 stops at the first
        // cumulative 0.5 and picks 1101. A value of 1.2 passes 0.5, reaches 2.0 and picks 31.
        float value = UnityEngine.Random.Range(0f, randomAll);
        int index = 0;
        int itemId = targetItemList[index];
        float currentRandom = (float)targetItemList[2 * index + 1] / 100;
        while (currentRandom < value)
        {
            ++index;
            itemId = targetItemList[2 * index];
            currentRandom += (float)targetItemList[2 * index + 1] / 100;
        }
        m_currentItemID = itemId;

        // All panels are hidden first so that at most one is active, which OnBuy relies on.
        m_gunRecommendPanel.SetActive(false);
        m_petRecommendPanel.SetActive(false);
        m_vipRecommendPanel.SetActive(false);
        tmpItem = ItemManager.instance.GetItem(itemId);
        // The kind is decided by these id and tag tests. An item that matches none only logs an
        // error, and all panels stay hidden.
        if (tmpItem.itemId >= 1100 && tmpItem.tag.Equals("gun"))// 是武器
        {
            this.RefreshWeapon();
        }
        else if (tmpItem.itemId >= 31 && tmpItem.tag.Equals("pet"))// 是宠物
        {
            this.RefreshPet();
        }
        else if (tmpItem.itemId == 803)// 是vip
        {
            this.RefreshVIP();
        }
        else
        {
            ZPStudio.Logger.Error(tmpItem.ToString() + "不是武器，宠物，vip");
        }
    }
    private void RefreshWeapon()
    {
        m_gunRecommendPanel.SetActive(true);
        GunData itemData = GunManager.instance.GetGunDataByItemID(m_currentItemID);
        m_currentItemPayID = itemData.m_unlockPayID;

        // The comparison uses the higher-level equipped gun. That is the main weapon, unless a
        // side weapon id of at least 1100 has a higher level. If the main id is below 1100, all
        // stats stay 0.
        GunData tmpGunData = null;
        if(GunManager.MainWeaponID >= 1100)
        {
            Item main = ItemManager.instance.GetItem(GunManager.MainWeaponID);
            if(GunManager.SideWeaponID < 1100 || main.Level >= ItemManager.instance.GetItem(GunManager.SideWeaponID).Level)
            {
                tmpGunData = GunManager.instance.GetGunDataByItemID(GunManager.MainWeaponID);    
            }
            else
            {
                tmpGunData = GunManager.instance.GetGunDataByItemID(GunManager.SideWeaponID);
            }
        }
        int damage = 0;
        int firingRate = 0;
        int CRI = 0;
        if(tmpGunData != null)
        {
            // Stat arrays are indexed by level minus one, so level 1 reads element 0.
            damage = tmpGunData.m_damage[tmpGunData.Iitem.Level - 1];
            firingRate = tmpGunData.m_firingRate[tmpGunData.Iitem.Level - 1];
            CRI = tmpGunData.m_CRI[tmpGunData.Iitem.Level - 1];
        }
        // The equipped value is passed first and the recommended item's value second.
        this.m_gunDamageCompare.Init(damage, itemData.m_damage[itemData.Iitem.Level - 1], 999f);
        this.m_gunFiringRateCompare.Init(firingRate, itemData.m_firingRate[itemData.Iitem.Level - 1], 999f);
        this.m_gunAccurateCompare.Init(CRI, itemData.m_CRI[itemData.Iitem.Level - 1], 999f);
        this.m_gunShowItem.Init(itemData.m_name, itemData.Iitem.Level, itemData.Iitem.spriteName, 0);

        // Each image slot shows one rank entry for the item's current level, and extra slots are
        // hidden. For example, with 3 slots and 2 ranks, slot 2 is hidden.
        for (int i = 0; i < this.m_gunRank.Length; ++i)
        {
            if(i < itemData.m_rank[itemData.Iitem.Level - 1].Length)
            {
                this.m_gunRank[i].gameObject.SetActive(true);
                ImageUtil.SetSprite(m_gunRank[i], ImageShareManager.instance.GetRankSpriteName(itemData.m_rank[itemData.Iitem.Level - 1][i]));
            }
            else
            {
                this.m_gunRank[i].gameObject.SetActive(false);
            }
        }
    }
    private void RefreshPet()
    {
        m_petRecommendPanel.SetActive(true);
        PetData itemData = PetManagerY.instance.GetPetData(m_currentItemID);
        m_currentItemPayID = itemData.m_unlockPayID;
        
        // If no data comes back for the equipped pet, all three compared values stay 0.
        PetData tmpPetData = PetManagerY.instance.GetPetData(PetManagerY.EquippedPetItemID);
        int damage = 0;
        int firingRate = 0;
        int CRI = 0;
        if(tmpPetData != null)
        {
            damage = tmpPetData.m_damage[tmpPetData.Iitem.Level - 1];
            firingRate = tmpPetData.m_firingRate[tmpPetData.Iitem.Level - 1];
            // Cooldown values feed the third compare widget.
            CRI = tmpPetData.m_coolDown[tmpPetData.Iitem.Level - 1];
        }
        this.m_petShowItem.Init(itemData.m_name, itemData.Iitem.Level, itemData.Iitem.spriteName, 0);
        this.m_petDamageCompare.Init(damage, itemData.m_damage[itemData.Iitem.Level - 1], 999f);
        this.m_petFiringRateCompare.Init(firingRate, itemData.m_firingRate[itemData.Iitem.Level - 1], 999f);
        this.m_petAccurateCompare.Init(CRI, itemData.m_coolDown[itemData.Iitem.Level - 1], 999f);
    }

    private void RefreshVIP()
    {
        m_vipRecommendPanel.SetActive(true);
        // VIP has no stat comparison and only needs its pay id.
        m_currentItemPayID = VIPManagerY.instance.vipData.m_payID;
    }

    public void OnClickBuy()
    {
        // Buys one unit of the chosen item, and the result goes to OnBuy.
        PayTools.BuyItem(m_currentItemID, m_currentItemPayID, 1, m_payPos, new CallBack_Void_B(OnBuy));
    }
    void OnBuy (bool state)
    {
        if (state)
        {
            // Hiding the root leaves each child's own activeSelf unchanged, so the panel checks
            // below still work. A failed purchase changes nothing.
            this.gameObject.SetActive(false);// 立即关闭，避免重复发包
            if (m_gunRecommendPanel.activeSelf)
            {
                GunManager.instance.UnlockGunByItemID(m_currentItemID);
            }
            else if (m_petRecommendPanel.activeSelf)
            {
                PetManagerY.instance.UnLockPetByItemID(m_currentItemID);
            }
            else if (m_vipRecommendPanel.activeSelf)
            {
                VIPManagerY.instance.UnlockVIP();
            }

            if(m_callBack != null)
            { 
                m_callBack();
            }

        }
    }
    public void AddListener(CallBack_Void callBack)
    {
        // Adding the same callback twice makes it run twice. Removing every callback leaves null,
        // which is why OnBuy checks for null.
        m_callBack = (CallBack_Void)Delegate.Combine(m_callBack, callBack);
    }
    public void RemoveListener(CallBack_Void callBack)
    {
        m_callBack = (CallBack_Void)Delegate.Remove(m_callBack, callBack);
    }
}
