/*
 * Panel for buying or selling one fish type by weight, paid in the item m_payItemID. Show picks
 * the fish by item ID and the mode, and Refresh labels each quantity button with its count from
 * m_listCount and the mode's text and sprite, then shows the fish's name and weight in the title.
 * Refresh also runs on FishManager changes while the panel is enabled. The quantity buttons and
 * sell-all go through buySell, which moves weight and currency at the current price.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UIFishBuySell : MonoBehaviour
{
  private const string c_name = "UIFishBuySell";
  private static UIFishBuySell s_instance;

  private TypeFishBuySell m_typeFish;
  private FishConfig m_fish;

  public List<Button> m_listButton;
  public Button m_buttonAll;

  public string m_stringLabelSell;
  public string m_stringLabelBuy;
  public string m_stringSpriteSell;
  public string m_stringSpriteBuy;
  public string m_stringLabelSellAll;
  public string m_stringLabelBuyAll;

  public ItemIDCustom m_payItemID;
  public int m_payLess;

  public string m_stringTipSell;

  public Text m_labelName;
  public string m_stringLabelName;

  public List<int> m_listCount;

  private float m_count;


  public static UIFishBuySell instance
  {
    get
    {
      return s_instance;
    }
  }

  public void Awake()
  {
    s_instance = this;
  }

  public static void Show(int itemID, TypeFishBuySell type)
  {
    int z = UIManager.instance.GetTopPanelZ();
    GameHelper.ShowPanelExpand(UIManager.instance, c_name, z + 800);
    instance.init(itemID, type);
  }

  private void init(int itemID, TypeFishBuySell type)
  {
    m_typeFish = type;
    m_fish = FishManager.instance.getFishConfigByItemID(itemID);
    Refresh();
  }

  public void OnEnable()
  {
    FishManager.instance.addListener(Refresh);
  }

  public void OnDisable()
  {
    FishManager.instance.removeListener(Refresh);
  }

  private void Refresh()
  {
    RefreshButton();
    RefreshTitle();
  }

  private void RefreshTitle()
  {
    m_labelName.text = string.Format(m_stringLabelName, m_fish.Iitem.name, m_fish.weight);
  }

  private void RefreshButton()
  {
    // Both arrays are indexed by the mode's integer value, so the labels match the mode only if
    // Buy is 0 and Sell is 1.
    string[] stringLabel = new string[] { m_stringLabelBuy, m_stringLabelSell };
    string[] stringSprite = new string[] { m_stringSpriteBuy, m_stringSpriteSell };

    int type = (int)m_typeFish;
    for (int i = 0; i < m_listButton.Count; ++i)
    {
      Text lab = m_listButton[i].GetComponentInChildren<Text>();
      // Button i shows m_listCount[i], so m_listCount needs at least as many entries as
      // m_listButton.
      lab.text = string.Format(stringLabel[type], m_listCount[i]);

      GameHelper.SetSpriteCustom(m_listButton[i], stringSprite[type]);
    }

    Text label = m_buttonAll.GetComponentInChildren<Text>();
    label.text = m_stringLabelBuyAll;
  }

  /// <summary>
  /// Sell needs at least count in stock, then removes that weight and adds count times the price in
  /// currency, truncated: 2.5 at price 3 adds 7. Buy, when the held currency is at or below the
  /// cost, stores count and starts a purchase of m_payLess so that OnPayResult can repeat the same
  /// buy. Otherwise it adds the weight and takes the cost.
  /// </summary>
  public void buySell(float count, TypeFishBuySell type)
  {
    LogSender.SaveIntentPayInfo(PayReason.Purchase, (int)m_payItemID, (int)count * m_fish.getCurrentPrice(), -1, PayPos.fishermanWomanBuyAndSell, "");
    switch (type)
    {
    case TypeFishBuySell.Sell:
      if (m_fish.weight >= count)
      {
        m_fish.weight -= count;
        ItemManager.instance.AddItem((int)m_payItemID, (int)(count * m_fish.getCurrentPrice()));
      }
      else
      {
        UIManager.instance.showAlertTip(m_stringTipSell); 
      }
      break;
    case TypeFishBuySell.Buy:
      Item oicetMammothIvory = ItemManager.instance.GetItem((int)m_payItemID);
      if (oicetMammothIvory.Count <= (count * m_fish.getCurrentPrice()))
      {
        m_count = count;
        PaymentManager.instance.StartBuyItem (-1, (int)m_payItemID, m_payLess, OnPayResult);
      }
      else
      {
        m_fish.weight += count;
        ItemManager.instance.AddItem((int)m_payItemID, (int)(-count * m_fish.getCurrentPrice()));
      }
      break;
    }
  }

  #region 按钮
  public void OnClickBuySell1()
  {
    buySell(m_listCount[0], m_typeFish);
  }

  public void OnClickBuySell5()
  {
    buySell(m_listCount[1], m_typeFish);
  }

  public void OnClickBuySell10()
  {
    buySell(m_listCount[2], m_typeFish);
  }

  public void OnClickSellAll()
  {
    buySell(m_fish.weight, TypeFishBuySell.Sell);
  }

  /// <summary>
  /// After a successful purchase, repeats the buy with the stored count and the current mode; a
  /// failed purchase does nothing.
  /// </summary>
  private void OnPayResult(bool result, int param1, int param2)
  {
    if (result)
    {
      buySell(m_count, m_typeFish);
    }
  }

  public void OnClose()
  {
    UIManager.instance.HidePanel(c_name);
  }
  #endregion
}
