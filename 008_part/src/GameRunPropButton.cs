/*
 * Drives one in-game prop button. A click uses one owned item through the game interface and
 * starts a cooldown. If none is owned, it tries to buy five with coin or diamond, and if that
 * fails it pauses the game and opens a purchase dialog. The cooldown in m_time only counts down
 * while the game is in its running state, and it drives both the fill image and the countdown
 * text. Calling init clears the cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameRunPropButton : MonoBehaviour
{
    public ItemIDCustom m_itemID;
    public Image m_imageCD;
    public Text m_textCD;
    public string m_stringDiamond, m_stringCoin;
    /// <summary>
    /// Remaining cooldown in seconds, where 0 means ready. The interface's UseProp can set it
    /// through ref, and a result of -1 is replaced by 10.
    /// </summary>
    float m_time;
    /// <summary>
    /// Looked up again from ItemManager on every access, so it reflects the current count and
    /// price.
    /// </summary>
    Item m_item
    {
        get
        {
            return ItemManager.instance.GetItem((int)m_itemID);
        }
    }
    public void init()
    {
        m_time = 0;
        Refresh();
    }

    void RefreshTextCD()
    {
        // A finished cooldown shows empty text rather than "0".
        if (m_time <= 0)
        {
            m_textCD.text = null;
            return;
        }
        // N0 shows a whole number, so 3.2 seconds left displays as "3".
        m_textCD.text = string.Format("{0:N0}", m_time);
    }
    public void Update()
    {
        // Outside the running state the cooldown freezes, because m_time is left untouched.
        if (LTUIInterface.instance.mInf.IsGameRunState())
        {
            if (m_time > 0)
            {
                // Clamped at zero: with 0.01 left and a delta of 0.02, m_time becomes 0 and not a
                // negative value.
                m_time = Mathf.Max(0, m_time - Time.deltaTime);
                Refresh();
            }
        }
    }
    void Refresh()
    {
        RefreshProgressCD();
        RefreshTextCD();
    }
    void RefreshProgressCD()
    {
        // Treats 10 seconds as a full cooldown, so 5 seconds left gives a fill of 0.5.
        m_imageCD.fillAmount = m_time / 10;
    }
    /// <summary>
    /// Kept as fields so the purchase callbacks, which run later, can read the chosen currency and
    /// amounts.
    /// </summary>
    ItemID payID;
    int payNumber, costNumber;
    public void OnClickProp()
    {
        if (!LTUIInterface.instance.IsGameRunState()) return;
        // A stored flag value of 1 blocks every prop use and shows an alert tip.
        if (GameDataManager.getVali(G_DataType.GameRun_PropForbidden, false) == 1)
        {
            UIManager.instance.showAlertTip("道具暂时不可用");
            return;
        }
        if (m_time > 0)
        {
            UIManager.instance.showAlertTip("道具正在恢复中！");
            return;
        }
        if (ItemManager.instance.GetItem((int)m_itemID).Count > 0)
        {
            // The item is consumed and the cost is recorded only when the interface accepts the
            // use; a refusal shows the per-round limit tip.
            if (LTUIInterface.instance.mInf.UseProp((PropType)m_itemID, ref m_time))
            {
                ItemManager.instance.UseItem((int)m_itemID);
                GameDataManager.addCostItem(m_itemID, 1);
                if (m_time == -1) m_time = 10;
            }
            else
            {
                UIManager.instance.showAlertTip("此道具已达单局使用上限！");
            }
        }
        else
        {
            //弹出购买
            //商店购买
            PayConfigItem payConfig = PayConfigManager.getPayConfig(m_item.price);
            // A coin price takes precedence over a diamond price. If neither is positive, payID
            // keeps whatever it held before.
            if (payConfig.priceInCoin > 0)
            {
                payID = ItemID.Coin;
                costNumber = payConfig.priceInCoin;
                payNumber = payConfig.priceInLess;
            }
            else if (payConfig.priceInDiamond > 0)
            {
                payID = ItemID.Diamond;
                costNumber = payConfig.priceInDiamond;
                payNumber = payConfig.priceInLess;
            }
            // Spends priceInLess of the currency directly. On success it adds five items but does
            // not use one on this click.
            if (ItemManager.instance.UseItem(payID, payNumber))
            {
                ItemManager.instance.AddItem((int)m_itemID, 5);
            }
            else
            {
                // The message depends on the diamond price, while the sprite is always the
                // diamond's.
                LTUIInterface.instance.SaveGameStateAndPause();
                var msg = payConfig.priceInDiamond > 0 ? m_stringDiamond : m_stringCoin;
                var sprite = ItemManager.instance.GetItem(ItemID.Diamond).spriteName;
                UIUniversalView.Show(null,
                    msg,
                    sprite,
                    "好的",
                    null,
                    (isOK) =>
                    {
                        if (isOK)
                        {
                            LogSender.SaveIntentPayInfo(PayReason.Cost, (int)m_itemID, -1, (int)LogSender.UIType.GameRunProp, PayPos.游戏内商店, "");
                            // When the purchase finishes, the dialog closes and the game state is
                            // restored. On success costNumber is spent, five items are added and
                            // OnClickProp runs again, which uses one if the game UI is still
                            // active.
                            PaymentManager.instance.StartBuyItem(100, (int)payID, payNumber, (isOK1, param1, param2) =>
                            {
                                UIUniversalView.Hide();
                                LTUIInterface.instance.ReverseGameState();
                                if (isOK1)
                                {
                                    ItemManager.instance.UseItem(payID, costNumber);
                                    ItemManager.instance.AddItem((int)m_itemID, 5);

                                    if (GameRunUI.instance && GameRunUI.instance.isActiveAndEnabled)
                                        OnClickProp();
                                }
                            });
                        }
                        else
                        {
                            UIUniversalView.Hide();
                            LTUIInterface.instance.ReverseGameState();
                        }
                    });
            }
        }
    }

    /// <summary>
    /// Lets outside input trigger this button only when the ID matches its own.
    /// </summary>
    public void UseProp(ItemIDCustom itemID)
    {
        if (itemID == m_itemID)
        {
            OnClickProp();
        }
    }
    /// <summary>
    /// Performs the same dialog-result handling as the lambda inside OnClickProp, as a named
    /// method.
    /// </summary>
    void fr(bool isOK)
    {
        if (isOK)
        {
            LogSender.SaveIntentPayInfo(PayReason.Cost, (int)m_itemID, -1, (int)LogSender.UIType.GameRunProp, PayPos.游戏内商店, "");
            PaymentManager.instance.StartBuyItem(100, (int)payID, payNumber, (isOK1, param1, param2) =>
            {
                UIUniversalView.Hide();
                LTUIInterface.instance.ReverseGameState();
                if (isOK1)
                {
                    ItemManager.instance.UseItem(payID, costNumber);
                    ItemManager.instance.AddItem((int)m_itemID, 5);

                    if (GameRunUI.instance && GameRunUI.instance.isActiveAndEnabled)
                        OnClickProp();
                }
            });
        }
        else
        {
            UIUniversalView.Hide();
            LTUIInterface.instance.ReverseGameState();
        }
    }
}
