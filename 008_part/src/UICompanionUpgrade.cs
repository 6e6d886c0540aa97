/*
 * Shows one companion's upgrade panel, chosen by a 1-based index into the companion list, and lets
 * the player unlock, upgrade or quick-upgrade it through paid deals. Show opens the panel, and
 * init stores the index, the close callback and the visibility of the extra objects before Refresh
 * redraws every part from the config that m_companionConfig looks up. The previous and next
 * buttons step the index round the list and redraw. While enabled, the panel also redraws when an
 * item upgrade event names the shown companion's item.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UICompanionUpgrade : MonoBehaviour {
  private int m_index;
  private CompanionConfig _companionConfig;
  private const string c_name = "UICompanionUpgrade";

  public static UICompanionUpgrade instance;

  public Text m_labelName;

  public Image m_spriteItem;

  public UILevelStar m_bloodCurrecent;
  public UILevelStar m_bloodNext;
  public UILevelStar m_bloodMax;

  // 3. property
  public List<Text> m_listPropertyUpgrade;
  public List<Text> m_listPropettyOne;

  public Text m_labelSkillName;

  // 4. unlock upgrade
  public ButtonPayConfig m_buttonUnlock;
  public string m_stringUnlock;
  public string m_stringUnlockMax;

  public ButtonPayConfig m_buttonUpgrade;
  public string m_stringUpgrade;

  public ButtonPayConfig m_buttonQuickUpgrade;
  public string m_stringQuickUpgrade;

  // 5. level
  public UIPositionPoint m_positionPoint;

  public List<GameObject> m_listUpgrade;
  public List<GameObject> m_listUpgradeMax;
  public List<GameObject> m_listObjectOther;


  private CallBack_Void m_callback;

  // --------------------
  public void Awake() {
    instance = this;
  }

  /// <summary>
  /// Caches the config and looks it up again only when nothing is cached or the cached index
  /// differs from m_index, so changing m_index is enough to switch companion.
  /// </summary>
  private CompanionConfig m_companionConfig
  {
    get
    {
      if (_companionConfig == null || _companionConfig.index != m_index)
      {
        _companionConfig = CompanionManager.instance.getCompanionByIndex(m_index);
      }
      return _companionConfig;
    }
  }

  // --------------------
  public static void Show(int index, bool other = true, CallBack_Void callback = null)
  {
    GameHelper.ShowPanelExpand(UIManager.instance, c_name);
    instance.init(index, other, callback);
  }

  /// <summary>
  /// other turns every object in m_listObjectOther on or off, and the callback replaces any earlier
  /// one.
  /// </summary>
  private void init(int index, bool other, CallBack_Void callback)
  {
    m_index = index;
    foreach (GameObject g in m_listObjectOther)
    {
      g.SetActive(other);
    }
    m_callback = callback;
    Refresh();
  }

  // --------------------
  private void Refresh()
  {
    RefreshName();
    RefreshSkillName();
    RefreshPropertyStarNumber();
    RefreshNode();
    RefreshButton();
    RefreshPropertyVisible();
    RefreshIcon();
    RefreshProperty();
  }

  private void RefreshIcon()
  {
    GameHelper.SetSpriteCustom(m_spriteItem, m_companionConfig.Iitem.spriteName);
  }

  /// <summary>
  /// For an owned companion, the upgrade group shows below max level and the max group at or above
  /// it, so exactly one group is on; when it is not owned, only the max group shows.
  /// </summary>
  private void RefreshPropertyVisible()
  {
    if (m_companionConfig.isGet())
    {
      foreach (GameObject g in m_listUpgrade)
      {
        g.SetActive(m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel());
      }
      foreach (GameObject g in m_listUpgradeMax)
      {
        g.SetActive(m_companionConfig.Iitem.Level >= m_companionConfig.getMaxLevel());
      }
    }
    else
    {
      foreach (GameObject g in m_listUpgrade)
      {
        g.SetActive(false);
      }
      foreach (GameObject g in m_listUpgradeMax)
      {
        g.SetActive(true);
      }
    }
  }

  /// <summary>
  /// Owned: the upgrade button is priced by the current level and is passed the levels left to max
  /// (level 3 of max 5 passes 2), and all three conditions hold only below max. Not owned: only
  /// unlock is set up, with a condition that always holds, and the two upgrade buttons are hidden.
  /// </summary>
  private void RefreshButton()
  {
    CallBack_Bool_V a;
    CallBack_Bool_V b;
    CallBack_Bool_V c;
    if (m_companionConfig.isGet())
    {
      m_buttonUpgrade.init(m_companionConfig.getPayConfigIDUpgradeByLevel(GameHelper.getLevel(m_companionConfig)), a = delegate { return m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel(); }, m_stringUpgrade, null, TypeButtonPay.Upgrade, m_companionConfig.getMaxLevel() - m_companionConfig.Iitem.Level);
      m_buttonQuickUpgrade.init(m_companionConfig.getPayConfigIDQuickUpgrade(), b = delegate { return m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel(); }, m_stringQuickUpgrade);
      m_buttonUnlock.init(null, c = delegate { return m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel(); }, null, m_stringUnlockMax);
    }
    else
    {
      m_buttonUnlock.init(m_companionConfig.getPayConfigIDUnlock(), delegate { return true; }, m_stringUnlock);
      m_buttonUpgrade.gameObject.SetActive(false);
      m_buttonQuickUpgrade.gameObject.SetActive(false);
    }
  }

  // node
  private void RefreshNode()
  {
    // The position point takes a 0-based index, hence m_index - 1.
    m_positionPoint.init(m_index - 1, getCount());
  }

  private int getCount()
  {
    return CompanionManager.instance.getCount();
  }

  private void RefreshSkillName()
  {
    m_labelSkillName.text = m_companionConfig.Iitem.name;
  }

  /// <summary>
  /// Level - 1 is the current level's 0-based entry and Level is the next level's; the second
  /// argument picks the first or second property, and each has two description lines. Slots 0 to 3
  /// of both lists get the current values, and slots 4 to 7 of the upgrade list get the next
  /// level's.
  /// </summary>
  private void RefreshProperty()
  {
    AdditionItem addition;
    string desc;

    // 1 property
    addition = AdditionManager.instance.GetAddition(m_companionConfig.getPropertyByLevel(m_companionConfig.Iitem.Level - 1, 0));
    m_listPropettyOne[0].text = m_listPropertyUpgrade[0].text = desc = addition.descList[0];
    m_listPropettyOne[1].text = m_listPropertyUpgrade[1].text = desc = addition.descList[1];


    addition = AdditionManager.instance.GetAddition(m_companionConfig.getPropertyByLevel(m_companionConfig.Iitem.Level - 1, 1));
    m_listPropettyOne[2].text = m_listPropertyUpgrade[2].text = desc = addition.descList[0];
    m_listPropettyOne[3].text = m_listPropertyUpgrade[3].text = desc = addition.descList[1];

    // At max level there is no next entry, so the parents of slots 4 and 6 are hidden instead of
    // filled.
    if (!GameHelper.isMaxLevel(m_companionConfig))
    {
      m_listPropertyUpgrade[4].transform.parent.gameObject.SetActive(true);
      m_listPropertyUpgrade[6].transform.parent.gameObject.SetActive(true);
      addition = AdditionManager.instance.GetAddition(m_companionConfig.getPropertyByLevel(m_companionConfig.Iitem.Level, 0));
      m_listPropertyUpgrade[4].text = addition.descList[0];
      m_listPropertyUpgrade[5].text = addition.descList[1];

      addition = AdditionManager.instance.GetAddition(m_companionConfig.getPropertyByLevel(m_companionConfig.Iitem.Level, 1));
      m_listPropertyUpgrade[6].text = addition.descList[0];
      m_listPropertyUpgrade[7].text = addition.descList[1];
    }
    else
    {
      m_listPropertyUpgrade[4].transform.parent.gameObject.SetActive(false);
      m_listPropertyUpgrade[6].transform.parent.gameObject.SetActive(false);
    }
  }

  private void RefreshPropertyStarNumber()
  {
    // With the companion at level 3, the current stars read entry 2 and the next stars read entry
    // 3; the next display is hidden at max level.
    m_bloodCurrecent.init(m_companionConfig.getStarNumberByLevel(m_companionConfig.Iitem.Level - 1));
    m_bloodMax.init(m_companionConfig.getStarNumberByLevel(m_companionConfig.Iitem.Level - 1));
    if (m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel())
    {
      m_bloodNext.gameObject.SetActive(true);
      m_bloodNext.init(m_companionConfig.getStarNumberByLevel(m_companionConfig.Iitem.Level));
    }
    else
    {
      m_bloodNext.gameObject.SetActive(false);
    }
  }


  private void RefreshName()
  {
    m_labelName.text = m_companionConfig.Iitem.name;
  }

  // --------------------
  public void OnClose()
  {
    UIManager.instance.HidePanel(c_name);
    if (m_callback != null)
    {
      m_callback();
    }
  }

  /// <summary>
  /// Nothing here redraws the panel; OnItemUpgradeEvent does that when a matching upgrade event
  /// arrives.
  /// </summary>
  public void OnClickUpgrade()
  {
    if (m_companionConfig.isGet())
    {
      if (m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel())
      {
        GameHelper.dealPay(m_companionConfig, DealReason.Upgrade, PayPosCustom.lufei_gouxueguan);
      }
    }
  }

  public void OnClickUnlock()
  {
    if (!m_companionConfig.isGet())
    {
      GameHelper.dealPay(m_companionConfig, DealReason.Get, PayPosCustom.lufei_jiesuogouxueguan);
    }
  }

  public void OnClickQuickUpgrade()
  {
    if (m_companionConfig.isGet() && m_companionConfig.Iitem.Level < m_companionConfig.getMaxLevel())
    {
      GameHelper.dealPay(m_companionConfig, DealReason.QuickUpgrade, PayPosCustom.lufei_gouxueguan);
    }
  }

  // 事件
  public void OnEnable()
  {
    GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgradeEvent);
  }

  public void OnDisable()
  {
    GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
  }

  /// <summary>
  /// The cast expects every event under this name to be an ItemUpgradeEvent; events for other items
  /// are ignored.
  /// </summary>
  private void OnItemUpgradeEvent(object sender, GameEvent evt)
  {
    ItemUpgradeEvent e = (ItemUpgradeEvent)evt;
    if ((int)e.itemId == m_companionConfig.itemID)
    {
      Refresh();
    }
  }

  public void OnClickPrevious()
  {
    // Steps back with wraparound on the 1-based index: with 4 companions, index 1 gives (1 - 2 +
    // 4) % 4 + 1 = 4. Adding the count first keeps the left side of % from going negative.
    m_index = (m_index - 2 + getCount()) % getCount() + 1;
    Refresh();
  }

  public void OnClickNext()
  {
    // Steps forward with wraparound: with 4 companions, 4 % 4 + 1 = 1 and 2 % 4 + 1 = 3.
    m_index = m_index % getCount() + 1;
    Refresh();
  }
}
