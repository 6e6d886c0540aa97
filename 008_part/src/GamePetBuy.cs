/*
 * Purchase panel for one pet, item 35 by default. Awake sets the icon. Show opens the panel and
 * calls Init, which fills the pay button, description and model. A successful purchase unlocks the
 * pet, closes the panel, equips the pet and summons it in the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePetBuy : MonoBehaviour
{
    private const string m_name = "YGamePetBuyPanel";
    public Image m_petIcon;
    public ButtonPayConfig m_unlockPay;

    public static GamePetBuy instance;
    public int m_petItemID = 35;
    private PetData m_petData;
    public Text m_descriptionText;

    public UIModelHelper m_model;
    public string m_stringUnlock = "立即购买";

    void Awake()
    {
        instance = this;

        //初始化图标
        Item item = ItemManager.instance.GetItem(m_petItemID);
        // The icon is set once in Awake from m_petItemID, so changing that id later does not
        // update the icon.
        ImageUtil.SetSprite(m_petIcon, item.spriteName);
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance,m_name, 0);
        instance.Init();
    }

    void Init()
    {
        MusicManager.instance.PlayPetLock(m_petItemID);
        m_petData = PetManagerY.instance.GetPetData(m_petItemID);
        // The callback always returns true.
        m_unlockPay.init(PetManagerY.instance.GetPetData(m_petItemID).m_unlockPayID, new CallBack_Bool_V(()=>{return true;}), m_stringUnlock, " ", TypeButtonPay.Normal, 0);
        m_descriptionText.text = m_petData.Iitem.description;
        m_model.init(m_petItemID, false);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, true);
    }

    public void OnClose()
    {
        LTUIInterface.instance.ResumeGame();
        Hide();
    }

    #region button event
    public void OnClickBuy()
    {
        // A count above zero means the pet is already owned, so the panel shows a tip and no
        // purchase starts.
        if (ItemManager.instance.GetItem(m_petItemID).Count > 0)
        {
            UIManager.instance.showAlertTip("已购买");
            return;
        }
        PayTools.BuyItem(m_petItemID, PetManagerY.instance.GetPetData(m_petItemID).m_unlockPayID, 1, PayPosCustom.BuyPetPanel, new CallBack_Void_B(OnBuy));
    }

    public void OnBuy(bool state)
    {
        if (state == true)
        {
            MusicManager.instance.PlayPetUnlock(m_petItemID);
            PetManagerY.instance.UnLockPetByItemID(m_petItemID);
            // OnClose resumes the game before the pet is equipped and summoned.
            OnClose();
            PetManagerY.instance.SetEquippedPet(m_petItemID);
            GameRunUI.instance.OnClickSummonPet();
        }
    }
    #endregion
}
