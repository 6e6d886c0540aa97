/*
 * Shows the player's counts of four toy-card items each time the panel is enabled, sets the three
 * coupon labels to zero, and uses the SDK's IsCM result to decide whether the exchange label or
 * the exchange button is visible. Pressing exchange passes control to the SDK's openOldRank with
 * an "exchange" argument, and closing hides ToyExchangePanel through UIManager.
 */
using UnityEngine;
using UILib;
using UnityEngine.UI;

public class ToyExchangeUI : MonoBehaviour
{
    public Text toyCard1Num;
    public Text toyCard2Num;
    public Text toyCard3Num;
    public Text toyCard4Num;
    public Text exchangeLabel;
    public Text exchageButton;
    public Text Coupon5;
    public Text Coupon15;
    public Text Coupon30;

    void OnEnable()
    {
        toyCard1Num.text = ItemManager.instance.GetItem(ItemID.TOY_CARD_1).Count.ToString();
        toyCard2Num.text = ItemManager.instance.GetItem(ItemID.TOY_CARD_2).Count.ToString();
        toyCard3Num.text = ItemManager.instance.GetItem(ItemID.TOY_CARD_3).Count.ToString();
        toyCard4Num.text = ItemManager.instance.GetItem(ItemID.TOY_CARD_4).Count.ToString();
        Coupon5.text = "0";
        Coupon15.text = "0";
        Coupon30.text = "0";
        // The label is optional, but the button is not null-checked. The two are shown in opposite
        // cases, so only one of them is visible when both are assigned.
        if (exchangeLabel != null){
			exchangeLabel.gameObject.SetActive(AldeniaManager.instance.aldeniaSDK.IsCM());
		}
		exchageButton.gameObject.SetActive(!AldeniaManager.instance.aldeniaSDK.IsCM());
    }
    public void OnExchange()
    {
		AldeniaManager.instance.aldeniaSDK.openOldRank("","exchange");
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel("ToyExchangePanel", false);
    }
}
