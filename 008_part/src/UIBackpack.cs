/*
 * Drives the backpack screen, a carousel where slot 0 is a special package item and slots 1 to the
 * backpack count map to backpack configs from BackpackManager. Show or a swipe picks an index, and
 * Refresh redraws every part of the panel from that index. The same index decides whether the
 * unlock, upgrade or package controls are shown and where button clicks send a pay request. Item
 * events received while the panel is enabled trigger a redraw, so it updates after a purchase. The
 * static instance is assigned in Awake, so Show works only after some instance has woken.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBackpack : MonoBehaviour
{
	private const string c_name = "UIBackpack";

	private static UIBackpack s_instance;

	private int m_index;

	public List<GameObject> m_listObjectUnlock;

	public List<GameObject> m_listObjectUpgrade;

	public Text m_labelName;

	public Text m_labelUnlockInformation;

	public List<Text> m_listLabelUpgradeInformation;

	public Image m_spriteGrade;

	public ButtonPayConfig m_buttonUnlock;
	public string m_stringUnlock;
	public string m_stringUnlockMax;

	public ButtonPayConfig m_buttonUpgrade;
	public string m_stringUpgrade;
	public string m_stringUgradeMax;

	public ButtonPayConfig m_buttonQuickUpgrade;
	public string m_stringQuick;
	public string m_stringQuickMax;

	public GameObject m_objectCarry;

	public List<UILevelStar> m_listLevelStar;

	public List<Animator> m_listAnimator;

	public UIPositionPoint m_positionPoint;

	public Image m_spriteSkill;
	public Text m_labelSKill;
	public Text m_textSkillName;

	public GameObject m_objectMax;

	public GameObject m_objectVIP;

	/// <summary>
	/// Looked up again on each access from m_index, so it always follows the current slot. Callers
	/// avoid it at index 0, which has no backpack config.
	/// </summary>
	private BackpackConfig m_backpackConfig
	{
		get
		{
			return BackpackManager.instance.getBackpackConfigByIndex(this.m_index);
		}
	}

	private UIModelShow m_model
	{
		get
		{
			return UIModelShow.instance;
		}
	}

	public static UIBackpack instance
	{
		get
		{
			return UIBackpack.s_instance;
		}
	}

	public void Awake()
	{
		UIBackpack.s_instance = this;
		// The touch listener maps swipes to the previous and next handlers, which wrap the index
		// and redraw.
		GameHelper.addTouchListener(this, new CallBack_Void(this.OnClickPreviousBackpack), new CallBack_Void(this.OnClickNextBackpack));
	}

	public static void Show()
	{
		GameHelper.ShowPanelExpand(UIManager.instance, "UIBackpack", 0);
		// Always opens on slot 1, even when slot 0 is available.
		UIBackpack.s_instance.init();
	}

	private void init()
	{
		this.m_index = 1;
		this.Refresh(false, true);
	}

	public static void Show(int index)
	{
		// Redraws an already open panel at the given slot, taking the animation path instead of
		// rewriting the labels.
		UIBackpack.s_instance.init(index);
	}

	private void init(int index)
	{
		this.m_index = index;
		this.Refresh(true, true);
	}

	private int getPackageItemID()
	{
		return CallsManager.instance.getZXJPackage();
	}

	private bool isGetPackage()
	{
		return CallsManager.instance.isZXJPackage();
	}

	public void OnDisable()
	{
		// Listeners exist only while the panel is enabled, so a hidden panel ignores item changes.
		GameEventDispatcher.removeListener("ItemUpgradeEvent", new OnGameEvent(this.onLevelEvent));
		GameEventDispatcher.removeListener("ItemCountChangeEvent", new OnGameEvent(this.onCountEvent));
	}

	public void OnEnable()
	{
		GameEventDispatcher.addListener("ItemUpgradeEvent", new OnGameEvent(this.onLevelEvent));
		GameEventDispatcher.addListener("ItemCountChangeEvent", new OnGameEvent(this.onCountEvent));
	}

	private void onLevelEvent(object sender, GameEvent evt)
	{
		ItemUpgradeEvent itemUpgradeEvent = (ItemUpgradeEvent)evt;
		Item item = ItemManager.instance.GetItem(itemUpgradeEvent.itemId);
		string tag = item.tag;
		string itemTag;
		// Items with a null tag are ignored, as are all tags other than "backpack".
		if ((itemTag = tag) != null)
		{
			if (itemTag == "backpack")
			{
				this.Refresh(false, false);
			}
		}
	}

	private void onCountEvent(object sender, GameEvent evt)
	{
		ItemCountChangeEvent itemCountChangeEvent = (ItemCountChangeEvent)evt;
		Item item = ItemManager.instance.GetItem(itemCountChangeEvent.itemId);
		string tag = item.tag;
		string itemTag;
		if ((itemTag = tag) != null)
		{
			if (itemTag == "backpack")
			{
				// A changed backpack count marks that item as the carried one before the redraw,
				// which also reloads the model.
				this.selectItem(item.itemId);
				this.Refresh(false, true);
			}
		}
	}

	private void selectItem(int itemId)
	{
		BackpackManager.instance.setCurBackpackItemID(itemId);
	}

	private void RefreshVIP()
	{
		this.m_objectVIP.SetActive(VIPManager.hasNextLevel(VIPManager.getVipLevel()));
	}

	private void Refresh(bool isAnimation = false, bool isModel = true)
	{
		this.RefreshUnlocUpgradekButton();
		if (isAnimation)
		{
			this.RefreshAnimation();
		}
		else
		{
			this.RefreshUnlockUpgrade();
			this.RefreshItem();
		}
		this.RefreshCarry();
		if (isModel)
		{
			this.RefreshModel();
		}
		this.RefreshNode();
		this.RefreshVIP();
	}

	private void RefreshSkill()
	{
		if (this.m_index == 0)
		{
			Item item = ItemManager.instance.GetItem(this.getPackageItemID());
			ImageUtil.SetSprite(this.m_spriteSkill, item.spriteName);
			this.m_textSkillName.text = item.name;
			this.m_labelSKill.text = item.description;
		}
		else
		{
			ImageUtil.SetSprite(this.m_spriteSkill, this.m_backpackConfig.Iitem.spriteName);
			this.m_labelSKill.text = this.m_backpackConfig.Iitem.description;
			this.m_textSkillName.text = this.m_backpackConfig.Iitem.name;
		}
	}

	private void RefreshAnimation()
	{
		foreach (Animator current in this.m_listAnimator)
		{
			current.Play(0);
		}
	}

	private int getCount()
	{
		return BackpackManager.instance.getBackpackCount();
	}

	private void RefreshNode()
	{
		// Slot 0 is counted as an extra point only while it can still be reached. With 3 backpacks
		// this is 4 points before the package is taken and 3 after.
		this.m_positionPoint.init(this.m_index, (!this.isGetPackage()) ? (this.getCount() + 1) : this.getCount());
	}

	private void RefreshModel()
	{
		if (this.m_index == 0)
		{
			this.m_model.init(ItemManager.instance.GetItem(this.getPackageItemID()), null);
		}
		else
		{
			// Syncs BackpackManager to the shown backpack before the model is built from it.
			BackpackManager.instance.syncBackpackByItemID(this.m_backpackConfig.Iitem.itemId);
			this.m_model.init(this.m_backpackConfig.Iitem, null);
		}
	}

	private void RefreshCarry()
	{
		if (this.m_index == 0)
		{
			this.m_objectCarry.SetActive(false);
		}
		else
		{
			// The carry control appears only for an owned backpack (Count above 0) that is not
			// already the current one.
			this.m_objectCarry.SetActive((this.m_backpackConfig.Iitem.Count > 0) ? (BackpackManager.instance.getCurBackpackItemID() != this.m_backpackConfig.Iitem.itemId) : false);
		}
	}

	public void RefreshItem()
	{
		if (this.m_index != 0)
		{
			ImageUtil.SetSprite(this.m_spriteGrade, this.m_backpackConfig.gradeSprite);
			this.m_labelName.text = this.m_backpackConfig.Iitem.name;
			this.m_labelUnlockInformation.text = this.m_backpackConfig.Iitem.description;
		}
		else
		{
			Item item = ItemManager.instance.GetItem(this.getPackageItemID());
			this.m_labelUnlockInformation.text = item.description;
			ImageUtil.SetSprite(this.m_spriteGrade, item.spriteName);
			this.m_labelName.text = item.name;
		}
	}

	public void RefreshUnlockUpgrade()
	{
		if (this.m_index == 0)
		{
			// Slot 0 and backpacks that are not owned both show the unlock group. Only an owned
			// backpack shows the upgrade group.
			this.RefreshObejct(true, false);
		}
		else if (this.m_backpackConfig.Iitem.Count > 0)
		{
			this.RefreshObejct(false, true);
		}
		else
		{
			this.RefreshObejct(true, false);
		}
		this.RefreshUpgarde();
		this.RefreshSkill();
	}

	private void RefreshObejct(bool isUnlock, bool isUpgrade)
	{
		foreach (GameObject current in this.m_listObjectUnlock)
		{
			current.SetActive(isUnlock);
		}
		foreach (GameObject current2 in this.m_listObjectUpgrade)
		{
			current2.SetActive(isUpgrade);
		}
	}

	private void RefreshUpgarde()
	{
		// Does nothing for slot 0 or for a backpack that is not owned. The labels keep their
		// previous text.
		if (this.m_index != 0 && this.m_backpackConfig.isGet())
		{
			List<string> list = new List<string>();
			// Level - 1 indexes the current level's two properties and Level indexes the next. At
			// Level 2, labels 0 and 1 show index 1, and labels 2 and 3 show index 2, with stars 2
			// and 3.
			list.Add(AdditionManager.instance.GetAddition(this.m_backpackConfig.getPropertyInfoByLevel(this.m_backpackConfig.Iitem.Level - 1, 0)).desc);
			list.Add(AdditionManager.instance.GetAddition(this.m_backpackConfig.getPropertyInfoByLevel(this.m_backpackConfig.Iitem.Level - 1, 1)).desc);
			this.m_listLevelStar[0].init(this.m_backpackConfig.Iitem.Level);
			if (!GameHelper.isMaxLevel(this.m_backpackConfig))
			{
				list.Add(AdditionManager.instance.GetAddition(this.m_backpackConfig.getPropertyInfoByLevel(this.m_backpackConfig.Iitem.Level, 0)).desc);
				list.Add(AdditionManager.instance.GetAddition(this.m_backpackConfig.getPropertyInfoByLevel(this.m_backpackConfig.Iitem.Level, 1)).desc);
				this.m_listLevelStar[1].init(this.m_backpackConfig.Iitem.Level + 1);
				this.m_listLabelUpgradeInformation[2].transform.parent.gameObject.SetActive(true);
				this.m_objectMax.SetActive(false);
			}
			else
			{
				this.m_objectMax.SetActive(true);
				// At max level only two descriptions are collected. The container of the third
				// label is hidden, and the loop writes just labels 0 and 1.
				this.m_listLabelUpgradeInformation[2].transform.parent.gameObject.SetActive(false);
			}
			for (int i = 0; i < list.Count; i++)
			{
				this.m_listLabelUpgradeInformation[i].text = list[i];
			}
		}
	}

	private void RefreshUnlocUpgradekButton()
	{
		if (this.m_index == 0)
		{
			// Slot 0 gets a free button with no pay config id (-1), and its condition is always
			// true.
			this.m_buttonUnlock.init(-1, () => true, "免费开启", "", TypeButtonPay.freeItemPay, 0);
			this.m_buttonUpgrade.gameObject.SetActive(false);
			this.m_buttonQuickUpgrade.gameObject.SetActive(false);
		}
		else if (this.m_backpackConfig.isGet())
		{
			// The pay config comes from the current level. The last argument is the levels left,
			// for example maxLevel 5 and Level 3 give 2. Both upgrade buttons test maxLevel
			// against Level on each call, since the lambdas read the live config.
			this.m_buttonUpgrade.init(this.m_backpackConfig.getUpgradePayConfigIDByLevel(GameHelper.getLevel(this.m_backpackConfig)), () => this.m_backpackConfig.maxLevel > this.m_backpackConfig.Iitem.Level, this.m_stringUpgrade, this.m_stringUgradeMax, TypeButtonPay.payItemInfo, this.m_backpackConfig.maxLevel - this.m_backpackConfig.Iitem.Level);
			this.m_buttonQuickUpgrade.init(this.m_backpackConfig.quickUpgradePayConfigId, () => this.m_backpackConfig.maxLevel > this.m_backpackConfig.Iitem.Level, this.m_stringQuick, this.m_stringQuickMax, TypeButtonPay.freeItemPay, 0);

			// For an owned backpack the unlock button has no pay config. Its condition compares
			// Level with getMaxLevel(), and it uses the max text.
			this.m_buttonUnlock.init((PayConfigItem)null, () => this.m_backpackConfig.Iitem.Level >= this.m_backpackConfig.getMaxLevel(), this.m_stringUnlockMax, null, TypeButtonPay.freeItemPay, 0);

		}
		else
		{
			this.m_buttonUnlock.init(this.m_backpackConfig.unlockPayConfigID, () => true, this.m_stringUnlock, null, TypeButtonPay.freeItemPay, 0);
			this.m_buttonUpgrade.gameObject.SetActive(false);
			this.m_buttonQuickUpgrade.gameObject.SetActive(false);
		}
	}

	public void OnClickPreviousBackpack()
	{
		// Once the package is taken, the range is 1..count and going below 1 wraps to count.
		// Otherwise it is 0..count, so with 3 backpacks, 0 steps to -1 and then wraps to 3.
		this.m_index--;
		if (this.isGetPackage())
		{
			if (this.m_index <= 0)
			{
				this.m_index = BackpackManager.instance.getBackpackCount();
			}
		}
		else if (this.m_index < 0)
		{
			this.m_index = BackpackManager.instance.getBackpackCount();
		}
		this.init(this.m_index);
	}

	public void OnClickNextBackpack()
	{
		// Mirrors the previous handler. With 3 backpacks, 3 steps to 4, which wraps to 1 if the
		// package is taken, otherwise to 0.
		this.m_index++;
		if (this.isGetPackage())
		{
			if (this.m_index > BackpackManager.instance.getBackpackCount())
			{
				this.m_index = 1;
			}
		}
		else if (this.m_index > BackpackManager.instance.getBackpackCount())
		{
			this.m_index = 0;
		}
		this.init(this.m_index);
	}

	private void buyGift()
	{
		GiftUI.Show(GiftType.ZJGift, null, false);
	}

	private void callback(bool isSuccess)
	{
		if (isSuccess)
		{
		}
	}

	public void OnClickUnlockBackpack()
	{
		DebugLog.SendButtonLog(ButtonID.背包解锁按钮, "");
		if (this.m_index == 0)
		{
			// Slot 0 plays the treasure animation and opens the gift panel as its callback.
			UIModelShow.instance.PlayTreasureAnimation(new CallBack_Void(this.buyGift));
		}
		else if (this.m_backpackConfig.Iitem.Count <= 0)
		{
			GameHelper.dealPay(this.m_backpackConfig, DealReason.unlock, PayPosCustom.backpack, null);
		}
	}

	public void OnClickUpgradeBackpack()
	{
		DebugLog.SendButtonLog(ButtonID.背包升级按钮, "");
		// The level check keeps a pay request from being sent at max level. The same check guards
		// the quick upgrade below.
		if (this.m_backpackConfig.Iitem.Level < this.m_backpackConfig.maxLevel)
		{
			GameHelper.dealPay(this.m_backpackConfig, DealReason.upgrade, PayPosCustom.backpack, null);
		}
	}

	public void OnClickQuickUpgrade()
	{
		DebugLog.SendButtonLog(ButtonID.背包一健升级按钮, "");
		if (this.m_backpackConfig.Iitem.Level < this.m_backpackConfig.maxLevel)
		{
			GameHelper.dealPay(this.m_backpackConfig, DealReason.quickUpgrade, PayPosCustom.backpack, null);
		}
	}

	public void OnClose()
	{
		// Closing always returns to the main panel.
		UIManager.instance.HidePanel("UIBackpack", false);
		UIMain.Show();
	}

	public void OnClickCarry()
	{
		// Sets the current backpack, so the RefreshCarry call that follows hides the carry control
		// again.
		if (this.m_index != 0 && this.m_backpackConfig.isGet())
		{
			BackpackManager.instance.setCurBackpackItemID(this.m_backpackConfig.Iitem.itemId);
			this.RefreshCarry();
		}
	}
}
