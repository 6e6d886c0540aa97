/*
 * Shows a purchase panel for one skill item and completes the buy. Show opens the panel by name,
 * looks up the SkillData for the given item id and calls init to fill the icon, description,
 * quantity and price. The buy button passes item, pay id and quantity to PayTools, and OnBuySkill
 * handles the result.
 */
using UnityEngine;
using UnityEngine.UI;
using LanbeRa;

public class GameSkillBuy : MonoBehaviour {

    private const string m_name = "YGameSkillBuyPanel";

    public Image m_icon;
    public Text m_descriptionText;
    public Text m_buyNumText;
    public Image m_payIcon;
    public Text m_payNumText;

    public string m_stringBuy = "购买";
    public static GameSkillBuy instance;

    private SkillData m_skill;

    private void Awake() {
        instance = this;
    }

    /// <summary>
    /// Depends on Awake having set instance by the time ShowPanelExpand returns. m_skill is
    /// assigned before init runs because init reads it.
    /// </summary>
    public static void Show(int itemID) {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name);
        instance.m_skill = SkillManager.instance.GetSkillDataByItemID(itemID);
        instance.init();
    }

    public void init() {
        ImageUtil.SetSprite(m_icon, m_skill.Iitem.spriteName);
        m_descriptionText.text = m_skill.m_description;
        m_buyNumText.text = "X" + m_skill.m_buyNum.ToString();
        // get pay data and show it
        PayConfigItem pay = PayConfigManager.getPayConfig(m_skill.m_payID);
        int itemID = -1;
        int priceNum = 0;
        // A coin price wins over a diamond price: with both set, item 2's icon and the coin amount
        // are shown.
        if (pay.priceInCoin > 0) {
            itemID = 2;
            priceNum = pay.priceInCoin;
        } else if (pay.priceInDiamond > 0) {
            itemID = 1;
            priceNum = pay.priceInDiamond;
        } else {
            LanbeRa.Logger.Error("不能使用其他货币购买");
        }
        ImageUtil.SetSprite(m_payIcon, ItemManager.instance.GetItem(itemID).spriteName);
        m_payNumText.text = "X" + priceNum.ToString();
    }

    public void OnClickBuy() {
        // buy it
        // on buy sucess , call back
        PayTools.BuyItem(m_skill.m_itemID, m_skill.m_payID, m_skill.m_buyNum, PayPosCustom.SHOP_SKILL, OnBuySkill);
    }

    /// <summary>
    /// On failure nothing changes and the panel stays open. On success, items 3 and 1000 also
    /// trigger their GameRunUI action while a run UI exists, and then OnClose resumes the game.
    /// </summary>
    private void OnBuySkill(bool state) {
        if (state) {
            ItemManager.instance.AddItem(m_skill.m_itemID, m_skill.m_buyNum);

            if (GameRunUI.instance != null) {
                if (m_skill.m_itemID == 3) {
                    GameRunUI.instance.OnClickShieldButton();
                }
                else if(m_skill.m_itemID == 1000){
                    GameRunUI.instance.OnClickDoubleAttack();
                }
            }

            OnClose();
        }
    }

    public static void Hide() {
        UIManager.instance.HidePanel(m_name, true);
    }

    public void OnClose() {
        LTUIInterface.instance.ResumeGame();
        Hide();
    }
}
