/*
 * Popup that offers the gun PlayerManager currently recommends. Show opens the panel, moves it to
 * m_uiDepth, then Init reads the recommended item ID, looks up its GunData, clears the
 * recommendation and fills in the name and model. Buying goes through PayTools with the gun's
 * unlock pay ID. On success the gun is added to the inventory and the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 推荐枪面板
/// </summary>
public class GunRecommendPanel : MonoBehaviour
{
    /// <summary>
    /// ui 名称
    /// </summary>
    private const string m_name = "YGunRecommendPanel";

    /// <summary>
    /// 枪名称
    /// </summary>
    public Text m_nameText;
    /// <summary>
    /// 枪模型
    /// </summary>
    public UIModelHelper m_modelHelper;


    /// <summary>
    /// Set in Awake; Show reads it straight after opening the panel, so the panel object must have
    /// awoken by then.
    /// </summary>
    public static GunRecommendPanel instance;
    private int m_itemID;
    private GunData m_gunData;
    public float m_uiDepth = -2000;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 显示
    /// </summary>
    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);

        instance.Init();
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, true);
    }

  

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        // The ID is read before ResetRecommendGun runs, so the panel keeps the gun it was opened
        // for.
        m_itemID = PlayerManager.instance.RecommendGunItemID;
        m_gunData = GunManager.instance.GetGunDataByItemID(m_itemID);    
        PlayerManager.instance.ResetRecommendGun();
        
        Refresh();
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    private void Refresh()
    {
        m_nameText.text = m_gunData.m_name;
        m_modelHelper.init(m_itemID, false);
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void OnClose()
    {
        Hide();
    }
    /// <summary>
    /// 购买
    /// </summary>
    public void OnClickBuy()
    {
        // A gun already owned only shows a tip and no payment starts.
        if (ItemManager.instance.GetItem(m_itemID).Count > 0)
        {
            UIManager.instance.showAlertTip("已购买");

        }
        else
            PayTools.BuyItem(m_itemID, m_gunData.m_unlockPayID, 1, PayPosCustom.GunGetCustom,
                    OnBuy);
    }
    private void OnBuy(bool state)
    {
        // On a failed or cancelled payment the panel stays open and nothing is added.
        if (state)
        {
            GunManager.instance.UnlockGunByItemID(m_itemID);

            UIManager.instance.showAlertTip("恭喜您获得" + m_gunData.m_name);

            Hide();
        }

    }
}
