/*
 * Prompts to buy when diamonds run short. Show opens the panel and then uses the instance set in
 * Awake. ShowPage pauses a running game and records that in flag, and Refresh reads the prices of
 * the item that matches type. OK hands off to the listener, or else starts a payment that
 * PayResult handles.
 */
using UnityEngine;using UnityEngine.UI;using Data;using System.Collections;public class BuyDiamondUI:MonoBehaviour{private int m_costNumber;private const string Name="BuyDiamondAlertView";public static BuyDiamondUI instance;public Text info;private OnConfirmPaymentListener mListener;public int requestCode;public BuyDiamondType type=BuyDiamondType.None;int nums=0;bool flag=false;void Awake(){instance=this;}public static void Show(int requestCode,BuyDiamondType type,OnConfirmPaymentListener listener,int depth=500){GameHelper.ShowPanelExpand(UIManager.instance,Name,depth);instance.mListener=listener;instance.ShowPage(requestCode,type);}public static void Hide(){if(instance!=null&&instance.gameObject.activeSelf){UIManager.instance.HidePanel(Name);}}private void ShowPage(int requestCode,BuyDiamondType type){flag=LTUIInterface.instance.IsGameRunState();if(flag){LTUIInterface.instance.SaveGameStateAndPause();}this.requestCode=requestCode;this.type=type;Refresh();}void Refresh(){switch(type){case BuyDiamondType.Type_d20_magnet4:
			info.text="钻石不足，是否立即购买？";
			
			// nums is the config's priceInLess, which is passed to StartBuyItem with requestCode
			// and a count of 1.
			nums=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.dianciIcon).price).priceInLess;
			// m_costNumber is the diamond amount that PayResult deducts.
			m_costNumber=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.dianciIcon).price).priceInDiamond;
			break;case BuyDiamondType.Type_d20_shield4:
			info.text="钻石不足，是否立即购买？";
			
			nums=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.dunpai).price).priceInLess;
			m_costNumber=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.dunpai).price).priceInDiamond;
			break;case BuyDiamondType.Type_DoubleCoin:
			info.text="钻石不足，是否立即购买？";
			
			nums=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.FanbeiIcon).price).priceInLess;
			m_costNumber=(int)PayConfigManager.getPayConfig(ItemManager.instance.GetItem(ItemID.FanbeiIcon).price).priceInDiamond;
			// Other types set only the text, so nums and m_costNumber keep their earlier values.
			break;default:
			info.text="钻石不足，是否立即购买？";
			// Closing with a listener only calls OnCancel and leaves resuming to it. Without one,
			// the game resumes if ShowPage paused it. PayResult grants items only if the payment
			// succeeds and UseItem spends m_costNumber diamonds.
			break;}}public void OnClose(){if(instance!=null&&instance.gameObject.activeSelf){UIManager.instance.HidePanel(Name);if(instance.mListener!=null){instance.mListener.OnCancel();} else {if(flag){LTUIInterface.instance.ReverseGameState();}}}}public void OKButtonClick(){if(mListener!=null){mListener.OnConfirm();} else {PaymentManager.instance.StartBuyItem(requestCode,1,nums,PayResult);}}public void PayResult(bool isPayOk,int cid,int param2){if(isPayOk){if(ItemManager.instance.UseItem(ItemID.diamond,m_costNumber)){switch(type){case BuyDiamondType.Type_d20_magnet4:
			ItemManager.instance.AddItem(ItemID.dianciIcon,5);
			break;case BuyDiamondType.Type_d20_shield4:
			ItemManager.instance.AddItem(ItemID.dunpai,5);
			break;case BuyDiamondType.Type_DoubleCoin:
			ItemManager.instance.AddItem(ItemID.FanbeiIcon,3);
			// A failed payment or deduction skips this step, so the panel stays open and the game
			// stays paused.
			break;}UIManager.instance.HidePanel(Name);if(flag){LTUIInterface.instance.ReverseGameState();}}}}}
