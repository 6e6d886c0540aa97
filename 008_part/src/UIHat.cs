/*
 * Drives a hat browser panel in which m_hatIndex picks what is shown: 0 is a package entry and 1
 * up to the hat config count are hats. The package entry is only reachable while isGetPackage() is
 * false. Every show call, swipe and item event ends in init or Refresh, and Refresh rebuilds all
 * labels, pay buttons, bottom-bar buttons, node markers, the preview model and the collocation
 * button from that one index. Item upgrade and count events are listened to only while the panel
 * is enabled. Unlock and upgrade payments go to GameHelper.dealPay with the current hat config.
 */
#define support03

using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;



public class UIHat : MonoBehaviour
{
	private const string c_name = "UIHat";
	/// <summary>
	/// Only Awake assigns this, and the static Show methods reach the panel through it, so it stays
	/// null until some UIHat has woken.
	/// </summary>
	public static UIHat s_instance = null;
	#region unity field

    public List<GameObject> m_listObjectUnlock;
    public List<GameObject> m_listObjectUpgrade;
    public Text m_labelName;
    public Text m_labelUnlockInformation;
    public List<Text> m_listLabelUpgradeName;
    public List<Text> m_listLabelUpgradeInformation;
    public Image m_spriteGrade;

    /// <summary>
    /// Both properties are recomputed from m_hatIndex on every read. The refresh methods check for
    /// m_hatIndex == 0 before reading them, because index 0 is the package entry rather than a hat.
    /// </summary>
    private Item m_hatItem { get { return m_hatConfig.Iitem; } }
    private HatConfig m_hatConfig { get { return HatManager.instance.getHatConfigByIndex(m_hatIndex); } }
    private int m_hatIndex;

    public ButtonPayConfig m_buttonUnlockHat;
    public ButtonPayConfig m_buttonUpgrade;
    public ButtonPayConfig m_buttonQuickUpgrade;
    public GameObject m_objectCarry;
    public List<UIBottomButton> m_listBottomButton;
    public float m_bottomButtonInterval;

    public UICollocationButton m_collocationButton;
    private UIModelShow m_model { get { return UIModelShow.instance; } }

	[Header("node")]
	public List<Image> m_listNode;
	public float  m_nodeInterval;
	public string m_stringNodeChoose;
	public string m_stringNodeChooseNot;

	#endregion

    public void Awake()
    {
        s_instance = this;
        // Previous and next handlers step m_hatIndex with wrap-around and then re-init the panel.
        GameHelper.addTouchListener(this, OnClickPreviousHat, OnClickNextHat);
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        // Always opens on index 1, the first hat, whatever was shown before.
        s_instance.init(1);
    }

    public void OnDisable()
    {
        // Paired with OnEnable, so the listeners exist only while the panel is active and are not
        // added twice when it reopens.
        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
        GameEventDispatcher.removeListener("ItemCountChangeEvent", onCountEvent);
    }

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);
        GameEventDispatcher.addListener("ItemCountChangeEvent", onCountEvent);
    }

    private void onLevelEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
        Item item = ItemManager.instance.GetItem(itemUpgradeEvent.itemId);
        // Upgrades of items not tagged "hat" are ignored.
        switch (item.tag)
        {
            case "hat":
                Refresh();
                break;
        }

    }

    private void onCountEvent(object sender, GameEvent evt)
    {
        ItemCountChangeEvent countEvent = (ItemCountChangeEvent)evt;
        Item item = ItemManager.instance.GetItem(countEvent.itemId);
        switch (item.tag)
        {
            case "hat":
                // A count change on a hat makes it the current hat, which RefreshCarry compares
                // against, before the full refresh.
                selectItem(item.itemId);
                Refresh();
                break;

            default:
                // A count change on any other item only refreshes the collocation button.
                RefreshCollection();
                break;
        }
    }

    private void selectItem(int itemId)
    {
        HatManager.instance.setCurHatItemID(itemId);
    }

    public static void Show(int index)
    {
        // Unlike Show(), this does not open the panel; it only re-inits the existing instance at
        // the given index.
        s_instance.init(index);
    }

    private void init(int index = 1)
    {
        m_hatIndex = index;
        Refresh();
        buttonToCenter();
    }

    private void buttonToCenter()
    {
        int index = 0;
        if (m_hatIndex == 0)
        {
            index = m_listBottomButton.Count - 1;
        }
        else
        {
            index = m_hatIndex - 1;
        }
        int count = isGetPackage() ? HatManager.instance.getHatConfigCount() : HatManager.instance.getHatConfigCount() + 1;
        float halfWidth = (count - 1) * m_bottomButtonInterval;
    }

    private int getCount()
    {
        return HatManager.instance.getHatConfigCount();
    }

    private void Refresh()
    {
        RefreshUpgarde();
        RefreshUnlock();
        RefreshUnlockUpgrade();
        RefreshPackage();
        RefreshItem();
        RefreshCarry();

        RefreshNodesButton();
		RefreshNode ();
        RefreshModel();
        RefreshCollection();
    }

    private void RefreshCollection()
    {
        // The package entry has no hat item, so -1 is passed instead of an item id.
        if (m_hatIndex != 0)
        {
            m_collocationButton.init(m_hatItem.itemId);
        }
        else
        {
            m_collocationButton.init(-1);
        }
    }

    private void RefreshModel()
    {
        if (m_hatIndex == 0)
        {
            // At index 0 the model previews the package item.
            m_model.init(ItemManager.instance.GetItem(getPackageItemID()), null);
        }
        else
        {
            // HatManager is synced to the shown hat's item id before the model displays it.
            HatManager.instance.syncHatByItemID(m_hatConfig.Iitem.itemId);
            m_model.init(m_hatConfig.Iitem, null);
        }
    }

    private void RefreshCarry()
    {
        if (m_hatIndex == 0)
        {
            m_objectCarry.SetActive(false);
        }
        else
        {
            // Carry is offered only for an owned hat (Count > 0) that is not already the current
            // hat.
            if (m_hatConfig.Iitem.Count > 0)
            {
                m_objectCarry.SetActive(HatManager.instance.getCurHatItemID() != m_hatConfig.Iitem.itemId);
            }
            else
            {
                m_objectCarry.SetActive(false);
            }
        }
    }

    private void RefreshNodesButton()
    {
        // The package slot adds one entry while it is not yet obtained. For example, 3 configs
        // without the package gives count 4 and halfWidth = 3 × interval.
        int count = isGetPackage() ? HatManager.instance.getHatConfigCount() : HatManager.instance.getHatConfigCount() + 1;
        float halfWidth = (count - 1) * m_bottomButtonInterval;
        for (int i = 0; i < count; i++)
        {
            if (!(i < m_listBottomButton.Count))
            {
                // New buttons are cloned from the first and parented beside it, so the list must
                // hold at least one button.
                UIBottomButton newButton = UnityEngine.Object.Instantiate(m_listBottomButton[0], Vector3.zero, Quaternion.identity);
                newButton.transform.parent = m_listBottomButton[0].transform.parent;
                newButton.transform.localScale = Vector3.one;
                m_listBottomButton.Add(newButton);
            }
            // Centres the row: with count 4, positions are -1.5, -0.5, 0.5 and 1.5 intervals.
            m_listBottomButton[i].transform.localPosition = new Vector3((i) * m_bottomButtonInterval - halfWidth / 2, 0);
            // The package button is always the last slot and is highlighted only at index 0.
            if (!isGetPackage() && i == count - 1)
            {
                m_listBottomButton[i].init(getPackageItemID(), m_hatIndex == 0);
            }
            else
            {
                // Slot i shows config index i + 1, highlighted when that config's index equals
                // m_hatIndex.
                HatConfig hatConfig = HatManager.instance.getHatConfigByIndex(i + 1);
                m_listBottomButton[i].init(hatConfig.itemID, m_hatIndex == hatConfig.index);
            }
        }
        // Destroys surplus buttons when the count shrinks, for example once the package is
        // obtained.
        while (count < m_listBottomButton.Count)
        {
            UnityEngine.Object.Destroy(m_listBottomButton[count].gameObject);
            m_listBottomButton.RemoveAt(count);
        }
    }

    #region setNode

	private void RefreshNode()
	{
		int count = isGetPackage() ? HatManager.instance.getHatConfigCount() : HatManager.instance.getHatConfigCount() + 1;
		float halfWidth = m_nodeInterval * (count - 1);
		for (int i = 0; i < count; i++)
		{
			if (!(i < m_listNode.Count))
			{
				Image newNode = Image.Instantiate(m_listNode[0]);
				m_listNode.Add(newNode);
				newNode.transform.parent = m_listNode[0].transform.parent;
				newNode.transform.localScale=m_listNode[0].transform.localScale;
			}
			m_listNode[i].transform.localPosition = new Vector3((i) * m_nodeInterval - halfWidth / 2, 0);
			if (!isGetPackage() && i == count - 1)
			{
				// The last node marks the package entry and uses the chosen sprite only at index
				// 0.
				ImageUtil.SetSprite(m_listNode[i],m_hatIndex == 0 ? m_stringNodeChoose:m_stringNodeChooseNot);

			}
			else
			{
				ImageUtil.SetSprite(m_listNode[i],(i+1) == m_hatIndex ? m_stringNodeChoose:m_stringNodeChooseNot);
			}
		}

	}

	#endregion

    private void RefreshItem()
    {
        // The package entry's name and grade are set by RefreshPackage instead.
        if (m_hatIndex == 0) return;

        m_spriteGrade.enabled = true;
        ImageUtil.SetSprite(m_spriteGrade, m_hatConfig.gradeSprite);
        m_labelName.text = m_hatItem.name;
    }

    private int getPackageItemID()
    {
        return CallsManager.instance.getZXJPackage();
    }

    private bool isGetPackage()
    {
        return CallsManager.instance.isZXJPackage();
    }

    private void RefreshUpgarde()
    {
        if (m_hatIndex == 0) return;

        int index = 0;
        AdditionItem addition;
        // Slots 0 and 1 get each property's name (descList[0] plus a colon) and value
        // (descList[1]). Property rows are looked up with Level - 1, so a level-1 hat reads row 0.
        for (; index < 2; index++)
        {
            addition = AdditionManager.instance.GetAddition(m_hatConfig.getPropertyInfoByLevel(m_hatItem.Level - 1, index));
            m_listLabelUpgradeName[index].text = addition.descList[0] + ":";
            m_listLabelUpgradeInformation[index].text = addition.descList[1];
        }
        // Below maxLevel, the next level's values go into info labels 2 and 3; at max level those
        // labels are hidden.
        if (m_hatConfig.maxLevel > m_hatItem.Level)
        {
            m_listLabelUpgradeInformation[2].gameObject.SetActive(true);
            m_listLabelUpgradeInformation[3].gameObject.SetActive(true);
            index = 0;
            for (; index < 2; index++)
            {
                addition = AdditionManager.instance.GetAddition(m_hatConfig.getPropertyInfoByLevel(m_hatItem.Level, index));
                m_listLabelUpgradeInformation[index+2].text = addition.descList[1];
            }
        }
        else
        {
            m_listLabelUpgradeInformation[2].gameObject.SetActive(false);
            m_listLabelUpgradeInformation[3].gameObject.SetActive(false);
        }
    }
    
    private void RefreshUnlock()
    {
        if (m_hatIndex == 0)
        {
            Item item = ItemManager.instance.GetItem(getPackageItemID());
            m_labelUnlockInformation.text = item.description;
        }
        else
        {
            m_labelUnlockInformation.text = m_hatItem.description;
        }
    }

	public void RefreshUnlockUpgradeButton()
	{
		
        if (m_hatIndex == 0)
        {
            // The package entry gets a free unlock button with id -1 and an always-true predicate,
            // and both upgrade buttons are hidden.
            m_buttonUnlockHat.init(-1, () => { return true; }, "免费开启", "");
            m_buttonQuickUpgrade.gameObject.SetActive(false);
            m_buttonUpgrade.gameObject.SetActive(false);
        }
        else
        {
            // An owned hat shows the upgrade buttons; an unowned hat shows only the unlock button.
            if (m_hatConfig.isGet())
            {
                m_buttonUnlockHat.gameObject.SetActive(false); 
                // The last argument is the number of levels remaining, for example 7 for maxLevel
                // 10 at Level 3. The lambdas read m_hatItem when they are invoked, so they follow
                // later upgrades rather than the level at init time.
                m_buttonUpgrade.init(m_hatConfig.getUpgradePayConfigIDByLevel(m_hatItem.Level), () => { return m_hatConfig.maxLevel > m_hatItem.Level; }, "升 级", "已满级", TypeButtonPay.level, m_hatConfig.maxLevel-m_hatItem.Level);
                m_buttonQuickUpgrade.init(m_hatConfig.quickUpgradePayConfigId, () => { return m_hatConfig.maxLevel > m_hatItem.Level; }, "一键升级");
            }
            else
            {
                m_buttonUnlockHat.init(m_hatConfig.unlockPayConfigID, () => { return true; }, "装 备");
                m_buttonQuickUpgrade.gameObject.SetActive(false);
                m_buttonUpgrade.gameObject.SetActive(false);
            }
        }
	}

    private void RefreshPackage()
    {
        if (m_hatIndex == 0)
        {
            // Runs after RefreshUnlock and RefreshItem. For the package it sets name and
            // description and hides the grade sprite, which RefreshItem skips at index 0.
            Item item = ItemManager.instance.GetItem(getPackageItemID());
            m_labelUnlockInformation.text = item.description;
            m_labelName.text = item.name;
            m_spriteGrade.enabled = false;
        }
    }

    private void RefreshUnlockUpgrade()
    {
        if (m_hatIndex == 0)
        {
            // The package entry and unowned hats show the unlock group; owned hats show the
            // upgrade group.
            RefreshObejct(true, false);
        }
        else
        {
            if (m_hatItem.Count > 0)
            {
                RefreshObejct(false, true);
            }
            else
            {
                RefreshObejct(true, false);
            }
        }

    }

    /// <summary>
    /// Sets the two groups independently, and every caller passes opposite values, so exactly one
    /// group is visible.
    /// </summary>
    private void RefreshObejct(bool isUnlock, bool isUpgrade)
    {
        foreach (var item in m_listObjectUnlock)
        {
            item.SetActive(isUnlock);
        }
        foreach (var item in m_listObjectUpgrade)
        {
            item.SetActive(isUpgrade);
        }
    }
    #region unity function

    public void OnClickPreviousHat()
    {
        // Going back from the first reachable entry wraps to the last hat. For example, with the
        // package obtained, index 1 becomes 0 and then the config count; without it, index 0
        // becomes -1 and then the config count.
        m_hatIndex--;
        if (isGetPackage())
        {
            if (m_hatIndex <= 0)
            {
                m_hatIndex = HatManager.instance.getHatConfigCount();
            }
        }
        else
        {
            if (m_hatIndex < 0 )
            {
                m_hatIndex = HatManager.instance.getHatConfigCount();
            }
        }
       init(m_hatIndex);
    }

    public void OnClickNextHat()
    {
        // Going forward past the last hat wraps to 1 when the package is obtained and to 0, the
        // package entry, otherwise.
        m_hatIndex++;
        if (isGetPackage())
        {
            if (m_hatIndex > HatManager.instance.getHatConfigCount())
            {
                m_hatIndex = 1;
            }
        } 
        else
        {
            if (m_hatIndex > HatManager.instance.getHatConfigCount())
            {
                m_hatIndex = 0;
            }
        }
        init(m_hatIndex);
    }

    private void buyGift()
    {
    }

    public void OnClickUnlockHat()
    {
        DebugLog.SendButtonLog(ButtonID.帽子解锁按钮);
        // Index 0 plays the treasure animation with buyGift as its callback. For hats, payment is
        // requested only when the hat is not owned.
        if (m_hatIndex == 0)
        {
            UIModelShow.instance.PlayTreasureAnimation(buyGift);
        }
        else
        {
            if (m_hatItem.Count <= 0)
            {
                GameHelper.dealPay(m_hatConfig, DealReason.unlock,PayPosCustom.大厅帽子按钮);
            }
        }
    }
    public void OnClickUpgradeHat()
    {
        DebugLog.SendButtonLog(ButtonID.帽子升级按钮);
        // Does nothing at max level, so no payment is started for a fully upgraded hat.
        if (m_hatItem.Level >= m_hatConfig.maxLevel)
        {
            return;
        }
        GameHelper.dealPay(m_hatConfig, DealReason.normalUpgrade, PayPosCustom.大厅帽子按钮);
    }

    public void OnClickQuickUpgrade()
    {
        DebugLog.SendButtonLog(ButtonID.帽子一键升级按钮);
        // Same max-level guard as the normal upgrade, but with the quick-upgrade reason.
        if (m_hatItem.Level >= m_hatConfig.maxLevel)
        {
            return;
        }
        GameHelper.dealPay(m_hatConfig, DealReason.quickUpgrade, PayPosCustom.大厅帽子按钮);
    }

    public void OnClose()
    {
        // Hides this panel, then returns to the main panel.
        UIManager.instance.HidePanel(c_name, false);
        UIMain.Show();
    }

    public void OnClickCarry()
    {
        if (m_hatIndex != 0)
        {
            // Only the carry object is refreshed, because wearing a hat changes nothing else on
            // the panel.
            HatManager.instance.setCurHatItemID(m_hatConfig.Iitem.itemId);
            RefreshCarry();
        }
    }

    #endregion
}
