/*
 * Compares the gun the player has selected with the gun equipped in the main or side slot, and
 * lets the player equip it or swap it in. OnEnable reads the slot from GunManager.GunPosID, and
 * InitData loads the main, side and selected GunData. Refresh then runs RefreshData, which copies
 * each gun's stats at its current level into plain fields, followed by the methods that set
 * backgrounds, buttons, compare panels and labels from those fields. The change handlers write the
 * new item id to GunManager and swap the local data, so the gun that was equipped becomes the new
 * selection. The static Show and Hide methods reach the panel through UIManager by name, and Show
 * also needs instance to have been set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 枪械界面
/// </summary>
public class GunComparePanel : MonoBehaviour
{
    /// <summary>
    /// Show and Hide address the panel through UIManager and GameHelper by this name.
    /// </summary>
    private const string m_name = "YGunComparePanel";
    /// <summary>
    /// Selected comparison slot: 0 shows the main-weapon view and 1 the side-weapon view. Any other
    /// value, including the initial -1, shows neither background nor compare panel.
    /// </summary>
    private int m_currentPanelNum = -1;
    /// <summary>
    /// ShowGunImage indexes this array by item id minus 1100, so the sprite for item 1100 sits at
    /// index 0.
    /// </summary>
    public Sprite[] m_gunSprite;
    public GameObject m_mainWeaponBG;
    public GameObject m_sideWeaponBG;
    public GameObject m_mainWeaponComparePanel;
    public GameObject m_sideWeaponComparePanel;
    public GameObject m_changeMainGunButton;
    public GameObject m_changeSideGunButton;
    public GameObject m_equipMainGunButton;
    public GameObject m_equipSideGunButton;
    public Text m_mainGunNameText;
    public Text m_mainGunLevelText;
    public Text m_sideGunNameText;
    public Text m_sideGunLevelText;
    public Text[] m_currentGunNameText;
    public Text[] m_currentGunLevelText;
    public Image m_mainGunImage;
    public Image m_sideGunImage;
    public Image[] m_currentGunImage;
    /// <summary>
    /// RefreshData fills the stat, name and level fields below from each gun's arrays at its
    /// current level. When the matching GunData is null it resets them to 0 and empty strings, and
    /// the empty strings make ShowText hide the labels.
    /// </summary>
    private int m_mainGunDamage;
    private int m_mainGunFiringRate;
    private int m_mainGunAccurate;
    private GunData m_mainGunData;
    private int m_sideGunDamage;
    private int m_sideGunFiringRate;
    private int m_sideGunAccurate;
    private GunData m_sideGunData;
    private int m_currentGunDamage;
    private int m_currentGunFiringRate;
    private int m_currentGunAccurate;
    private GunData m_currentGunData;
    public DataCompare m_mainGunDamageCompare;
    public DataCompare m_mainGunFiringRateCompare;
    public DataCompare m_mainGunAccurateCompare;
    public DataCompare m_sideGunDamageCompare;
    public DataCompare m_sideGunFiringRateCompare;
    public DataCompare m_sideGunAccurateCompare;
    private string m_mainGunName = "";
    private string m_mainGunLevel = "";
    private string m_sideGunName = "";
    private string m_sideGunLevel = "";
    private string m_currentGunName = "";
    private string m_currentGunLevel = "";
    /// <summary>
    /// 枪目录界面的深度
    /// </summary>
    public float m_uiDepth = -600.0f;

    /// <summary>
    /// Set in Awake. The static Show reads instance.m_uiDepth, so the panel object must have
    /// awakened before Show is called.
    /// </summary>
    public static GunComparePanel instance;
    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // The slot and the data are reloaded on every enable, before Refresh, because Refresh
        // reads only the cached fields.
        m_currentPanelNum = GunManager.instance.GunPosID;
        InitData();
        Refresh();
    }

    private void OnDisable()
    {

    }

    /// <summary>
    /// 初始化主武器、副武器和当前选择的武器数据
    /// </summary>
    private void InitData()
    {
        m_mainGunData = null;
        m_sideGunData = null;
        // Item ids below 1100 count as an empty slot: the data stays null, so the main gun's name,
        // level and image are hidden.
        if (GunManager.instance.GetMainWeaponItemID() >= 1100)
        {
            m_mainGunData = GunManager.instance.GetMainGunData();
        }
        if (GunManager.instance.GetSideWeaponItemID() >= 1100)
        {
            m_sideGunData = GunManager.instance.GetSideGunData();
        }
        // Unlike the main and side slots, the selected gun is taken without the 1100 threshold
        // check.
        m_currentGunData = GunManager.instance.GetCurrentGunData();
    }

    /// <summary>
    /// 刷新武器的数值、名字和等级
    /// </summary>
    private void RefreshData()
    {
        m_mainGunDamage = 0;
        m_mainGunFiringRate = 0;
        m_mainGunAccurate = 0;
        m_mainGunName = "";
        m_mainGunLevel = "";
        m_sideGunDamage = 0;
        m_sideGunFiringRate = 0;
        m_sideGunAccurate = 0;
        m_sideGunName = "";
        m_sideGunLevel = "";
        m_currentGunDamage = 0;
        m_currentGunFiringRate = 0;
        m_currentGunAccurate = 0;
        m_currentGunName = "";
        m_currentGunLevel = "";

        if (m_mainGunData != null)
        {
            // Levels are 1-based: a gun at level 3 reads index 2 of each stat array, so Level must
            // lie between 1 and the array length.
            int level = m_mainGunData.Iitem.Level;
            m_mainGunDamage = m_mainGunData.m_damage[level - 1];
            m_mainGunFiringRate = m_mainGunData.m_firingRate[level - 1];
            m_mainGunAccurate = m_mainGunData.m_CRI[level - 1];
            m_mainGunName = m_mainGunData.m_name;
            m_mainGunLevel = level.ToString();
        }

        if (m_sideGunData != null)
        {
            int level = m_sideGunData.Iitem.Level;
            m_sideGunDamage = m_sideGunData.m_damage[level - 1];
            m_sideGunAccurate = m_sideGunData.m_CRI[level - 1];
            m_sideGunFiringRate = m_sideGunData.m_firingRate[level - 1];
            m_sideGunName = m_sideGunData.m_name;
            m_sideGunLevel = level.ToString();
        }

        // 没有当前选择的武器时关闭界面
        if (m_currentGunData != null)
        {
            int level = m_currentGunData.Iitem.Level;
            m_currentGunDamage = m_currentGunData.m_damage[level - 1];
            m_currentGunFiringRate = m_currentGunData.m_firingRate[level - 1];
            m_currentGunAccurate = m_currentGunData.m_CRI[level - 1];
            m_currentGunName = m_currentGunData.m_name;
            m_currentGunLevel = level.ToString();
        }
        else
        {
            // Hide makes a single UIManager call. The remaining Refresh steps still run afterwards
            // with the zeroed values for the selected gun.
            Hide();
        }
    }

    /// <summary>
    /// 刷新整个界面
    /// </summary>
    private void Refresh()
    {
        // RefreshData must run first, because every later step reads the fields it sets.
        RefreshData();
        RefreshWeaponBG();
        RefreshButton();
        RefreshWeaponComparePanel();
        RefreshWeaponNameLevelImage();
    }

    /// <summary>
    /// 刷新按钮，包括替换武器和装备武器的按钮
    /// </summary>
    private void RefreshButton()
    {
        // 默认都是关闭按钮
        m_changeMainGunButton.SetActive(false);
        m_changeSideGunButton.SetActive(false);
        m_equipMainGunButton.SetActive(false);
        m_equipSideGunButton.SetActive(false);

        // 如果当前有选择的武器的话
        if (m_currentGunData != null)
        {
            // 判断主枪是否装备，如果装备则可替换，未装备则装备武器按钮激活
            if (GunManager.MainWeaponID >= 1100)
            {
                // This check reads the static GunManager.MainWeaponID, while InitData uses
                // GetMainWeaponItemID; the button choice follows the static value.
                m_changeMainGunButton.SetActive(true);
            }
            else
            {
                m_equipMainGunButton.SetActive(true);
            }

            //判断副武器是否装备，如果装备则可替换，未装备则装备按钮激活
            if (GunManager.SideWeaponID >= 1100)
            {
                // Both slots get a button whenever a gun is selected, so either the change or the
                // equip button is visible for each slot.
                m_changeSideGunButton.SetActive(true);
            }
            else
            {
                m_equipSideGunButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 刷新武器框
    /// </summary>
    private void RefreshWeaponBG()
    {
        // 默认枪械，为无
        m_mainWeaponBG.gameObject.SetActive(false);
        m_sideWeaponBG.gameObject.SetActive(false);
        // 当前界面是主武器界面的话，主武器界面为可见界面
        if (m_currentPanelNum == 0)
        {
            m_mainWeaponBG.gameObject.SetActive(true);

        }
        // 当前界面为副武器界面的话，副武器界面为可见
        else if (m_currentPanelNum == 1)
        {
            m_sideWeaponBG.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 刷新武器对比面板
    /// </summary>
    private void RefreshWeaponComparePanel()
    {
        // 默认为无武器
        m_mainWeaponComparePanel.SetActive(false);
        m_sideWeaponComparePanel.SetActive(false);
        //如果数据有效
        if (m_currentGunData != null)
        {
            //选择的是主武器界面时候
            if (m_currentPanelNum == 0)
            {
                m_mainWeaponComparePanel.gameObject.SetActive(true);
                // Each DataCompare receives the equipped value first, the selected gun's value
                // second, and 999 third. With nothing equipped in the slot, the first value is 0.
                m_mainGunDamageCompare.Init(m_mainGunDamage, m_currentGunDamage, 999);
                m_mainGunFiringRateCompare.Init(m_mainGunFiringRate, m_currentGunFiringRate, 999);
                m_mainGunAccurateCompare.Init(m_mainGunAccurate, m_currentGunAccurate, 999);
            }
            // 选择副武器界面的时候
            else if (m_currentPanelNum == 1)
            {
                m_sideWeaponComparePanel.gameObject.SetActive(true);
                m_sideGunDamageCompare.Init(m_sideGunDamage, m_currentGunDamage, 999);
                m_sideGunFiringRateCompare.Init(m_sideGunFiringRate, m_currentGunFiringRate, 999);
                m_sideGunAccurateCompare.Init(m_sideGunAccurate, m_currentGunAccurate, 999);
            }
        }
    }

    /// <summary>
    /// 刷新武器的名字,等级，image
    /// </summary>
    private void RefreshWeaponNameLevelImage()
    {
        //刷新各个文字
        ShowText(m_mainGunNameText, m_mainGunName);
        ShowGunImage(m_mainGunImage, m_mainGunData);
        ShowLevel(m_mainGunLevelText, m_mainGunLevel);

        ShowText(m_sideGunNameText, m_sideGunName);
        ShowGunImage(m_sideGunImage, m_sideGunData);
        ShowLevel(m_sideGunLevelText, m_sideGunLevel);

        // The selected gun's name, level and image can appear in several places, so every element
        // of these arrays gets the same value.
        for (int i = 0; i < m_currentGunNameText.Length; i++)
            ShowText(m_currentGunNameText[i], m_currentGunName);

        for (int i = 0; i < m_currentGunLevelText.Length; i++)
            ShowLevel(m_currentGunLevelText[i], m_currentGunLevel);

        for (int i = 0; i < m_currentGunImage.Length; i++)
            ShowGunImage(m_currentGunImage[i], m_currentGunData);
    }

    /// <summary>
    /// 显示武器对比界面
    /// </summary>
    public static void Show()
    {
        // Shows the panel by name, then sets its Z position to m_uiDepth.
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        GameHelper.MovePanelZ(UIManager.instance, m_name, instance.m_uiDepth);
    }

    /// <summary>
    /// 选择枪目录界面   
    /// </summary>
    public void OnClickMainWeaponPanel()
    {
        // Ignored when nothing is selected, so the view cannot switch to a slot with no gun to
        // compare.
        if (m_currentGunData == null)
            return;
        m_currentPanelNum = 0;
        Refresh();
    }

    /// <summary>
    /// 选择枪目录界面
    /// </summary>
    public void OnClickSideWeaponPanel()
    {
        if (m_currentGunData == null)
            return;
        m_currentPanelNum = 1;
        Refresh();
    }

    /// <summary>
    /// 按下替换主武器
    /// </summary>
    public void OnClickChangeMainWeapon()
    {
        // The id goes to GunManager first, and then the local data is swapped. Example: with A
        // equipped and B selected, B becomes equipped and A the selection. If the slot was empty,
        // the selection becomes null, the slot goes to -1, and RefreshData then hides the panel.
        GunManager.instance.SetMainWeaponItemID(m_currentGunData.Iitem.itemId);
        GunData gundataTemp = m_mainGunData;
        m_mainGunData = m_currentGunData;
        m_currentGunData = gundataTemp;

        if (m_currentGunData != null)
        {
            m_currentPanelNum = 0;
        }
        else
        {
            m_currentPanelNum = -1;
        }
        Refresh();
    }

    /// <summary>
    /// 按下替换副武器
    /// </summary>
    public void OnClickChangeSideWeapon()
    {
        // Same swap as for the main slot; the side view (1) stays open while a previously equipped
        // side gun is left to compare.
        GunManager.instance.SetSideWeaponItemID(m_currentGunData.Iitem.itemId);
        GunData gundataTemp = m_sideGunData;
        m_sideGunData = m_currentGunData;
        m_currentGunData = gundataTemp;
        //当交换以后current不为空则显示副武器对比界面
        if (m_currentGunData != null)
            m_currentPanelNum = 1;
        else
        {
            m_currentPanelNum = -1;
        }

        Refresh();
    }

    /// <summary>
    /// 按下关闭按钮
    /// </summary>
    public void OnClickClose()
    {
        Hide();
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public static void Hide()
    {
        UIManager.instance.HidePanel(m_name, false);
    }

    private void ShowText(Text targetText, string str)
    {
        // An empty string hides the label instead of showing blank text, which is how a missing
        // gun's name and level disappear.
        if (str == "")
        {
            targetText.gameObject.SetActive(false);
        }
        else
        {
            targetText.gameObject.SetActive(true);
            targetText.text = str;
        }
    }
    private void ShowLevel(Text targetText, string str)
    {
        if (str != "")
        {
            // A level of "3" becomes "Lv3"; an empty string stays empty, so ShowText hides the
            // label.
            str = "Lv" + str;
        }
        ShowText(targetText, str);
    }

    private void ShowGunImage(Image targetImage, GunData gunData)
    {
        if (gunData == null)
        {
            targetImage.gameObject.SetActive(false);
        }
        else
        {
            targetImage.gameObject.SetActive(true);
            // Item id 1103 picks m_gunSprite[3], so the id must be at least 1100 and below 1100
            // plus the array length.
            targetImage.sprite = m_gunSprite[gunData.Iitem.itemId - 1100];
        }

    }
}
