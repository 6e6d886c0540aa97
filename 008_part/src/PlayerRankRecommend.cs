/*
 * Shows a popup saying the player's rank is too low to equip or upgrade a weapon, with a paid
 * option to raise the rank to the maximum. Each enable subscribes Refresh to player-rank changes
 * and rebuilds the rank text, the message, the upgrade button and the recommend panel; disable
 * removes that listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankRecommend : MonoBehaviour
{
    private const string m_name = "YPlayerRankRecommendPanel";
    public Text m_currentRankText;
    public Text m_rankLimitText;
    public GameObject m_upgradeButton;
    //是否显示推荐
    public GameObject m_recommendPanel;
    static public PlayerRankRecommend instance;
    public float m_uiDepth = -450;
    string m_cantString = "不能";
    int m_equipOfUpgrageNum = 0; //为0时显示装备提示，为1时显示升级提示
    string m_currentWeapon="该武器";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Show reads instance, which only Awake sets, so the panel object must have been awakened by
    /// the time the depth move runs or instance is null.
    /// </summary>
    static public void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, (int)PanelCustom.None);
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
    }
    void OnEnable()
    {
        PlayerManager.instance.AddListenerOnPlayerRank(Refresh);
        Refresh();
    }
    void OnDisable()
    {
        PlayerManager.instance.RemoveListenerOnPlayerRank(Refresh);
    }
    void Refresh()
    {
        // The flag is copied from GunManager on each refresh; any value other than 0 selects the
        // upgrade wording.
        m_equipOfUpgrageNum = GunManager.instance.EquipOrUpgradeNum;
        RefreshRank();
        RefreshEquipOrUpgradeText();
        RefreshUpgradeButton();
        RefreshRecommenePanel();
    }
    void RefreshRank()
    {
        m_currentRankText.text = ((RoleRankType)PlayerManager.instance.Iitem.Level).ToString();
    }
    void RefreshEquipOrUpgradeText()
    {
        string text;
        if (m_equipOfUpgrageNum == 0)
        {
            text = m_cantString + "装备" + m_currentWeapon;
        }
        else
        {
            text = m_cantString + "升级" + m_currentWeapon;
        }
        m_rankLimitText.text = text;
    }
    void RefreshUpgradeButton()
    {
        // Hidden first, then shown only while the level is below MaxLevel; the recommend panel
        // below uses the same test with the opposite result.
        m_upgradeButton.SetActive(false);
        if (PlayerManager.instance.Iitem.Level < PlayerManager.instance.MaxLevel)
        {
            m_upgradeButton.SetActive(true);
        }
    }
    void RefreshRecommenePanel()
    {
        m_recommendPanel.SetActive(true);
        if (PlayerManager.instance.Iitem.Level >= PlayerManager.instance.MaxLevel)
        {
            m_recommendPanel.SetActive(false);
        }
    }
    static public void Hide()
    {
        UIManager.instance.HidePanel(m_name, false);
    }
    public void OnClickClose()
    {
        Hide();
    }
    public void OnClickUpgradePlayerRankToMax()
    {
        PayTools.UpgradeItem(PlayerManager.instance.Iitem.itemId, PlayerManager.instance.UpgradeToMaxLevelPayID, PlayerManager.instance.MaxLevel,PayPosCustom.YJJY_RowingUI_RowingPlayerRankRecommend, UpgradeToMaxRank);
    }
    void UpgradeToMaxRank(bool state)
    {
        if (state)
        {
            // On a successful purchase, total exp is set to the last threshold,
            // UpgradeExp[MaxLevel - 1]; with MaxLevel 5 that reads index 4.
            PlayerManager.instance.SetAllExp(PlayerManager.instance.UpgradeExp[PlayerManager.instance.MaxLevel - 1]);
        }
    }
 
}
