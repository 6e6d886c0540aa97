using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The run's HUD: the level-goal banner, the pause, power-up and companion-skill buttons, the
/// floating tips, the gun switch, the boss bar, the guide finger and the goal counter.
/// </summary>
public class GameRunUI : MonoBehaviour
{
    public const string c_name = "GameRunUI";

    public static GameRunUI instance;

    public GameRunTargetUI m_targetUI;
    public GameRunSkillUI m_skillUI;
    public GameRunPropUI m_propUI;
    public GameRunTipsUI m_tipsUI;

    public Camera m_uiCamera;
    public GameType m_gameType = GameType.普通比赛;

    public GameObject m_objectBlackBackground;
    public GameObject m_objectControls;
    public GameObject m_buttonChangeGun;

    public GameObject m_objectFinger;

    public GameObject m_objectBossHP;
    public Image m_imageBossHP;
    public Image m_imageBossArmor;
    public GameObject m_objectBossTurnUpTip;
    public float m_bossTurnUpTipTime = 2f;

    public GameObject m_objectDoubleAttackTip;
    public GameObject m_objectGetPropEffect;
    public GameObject m_objectBoxAni;
    public GameObject m_objectMissionComplete;

    public GameObject m_objectEnemyNum;
    public Image m_imageEnemy;
    public Text m_textEnemyNum;

    public Text m_textPlayerHP;

    private bool m_isMainGun = true;

    public static Camera UICamera
    {
        get
        {
            if (instance != null && instance.m_uiCamera != null)
            {
                return instance.m_uiCamera;
            }
            return Camera.main;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        instance.init();
    }

    public static void Hide()
    {
        if (UIManager.instance != null)
        {
            UIManager.instance.HidePanel(c_name);
        }
    }

    void init()
    {
        m_isMainGun = true;
        SetState(true);
        ShowChangeGunButton();
        m_tipsUI.initBufferPoor();
        m_propUI.Show();
        m_skillUI.Show();
        HideFinger();
        HideBossHP();
        HideDoubleAttackTip();
        m_objectBossTurnUpTip.SetActive(false);
        m_objectMissionComplete.SetActive(false);
        m_objectEnemyNum.SetActive(false);
    }

    public GameType getType()
    {
        return m_gameType;
    }

    /// <summary>
    /// The run's buttons are shown while it is played and hidden while it is held.
    /// </summary>
    public void SetState(bool isPlaying)
    {
        m_objectControls.SetActive(isPlaying);
    }

    public void HideAllUI()
    {
        SetState(false);
        m_targetUI.HideUIElements();
        m_propUI.Hide();
        m_skillUI.gameObject.SetActive(false);
        m_objectEnemyNum.SetActive(false);
        HideBossHP();
        HideFinger();
    }

    #region 目标

    public void ShowTargetPanel(bool isShow)
    {
        if (isShow)
        {
            m_targetUI.gameObject.SetActive(true);
            m_targetUI.init();
        }
        else
        {
            m_targetUI.HideUIElements();
        }
    }

    /// <summary>
    /// The goal counter of the current level appears once the goal banner has moved up.
    /// </summary>
    public void ShowEnemyNumInfo()
    {
        m_objectEnemyNum.SetActive(true);
        ImageUtil.SetSprite(m_imageEnemy, LevelManager.instance.GetCurrentLevelData().m_enemySpriteName);
        ShowEnemyNum(-1, 0);
    }

    /// <summary>
    /// count of the goal's enemies are down, out of the goal of the current level's first stage.
    /// </summary>
    public void ShowEnemyNum(int enemyId, int count)
    {
        LevelData data = LevelManager.instance.GetCurrentLevelData();
        int targetNum = data.m_levelTarget.Count > 0 ? data.m_levelTarget[0].m_enemyNum : 0;
        m_textEnemyNum.text = string.Format("{0}/{1}", Mathf.Min(count, targetNum), targetNum);
    }

    public void MissionComplete()
    {
        SetState(false);
        m_objectMissionComplete.SetActive(true);
    }

    #endregion

    #region 按钮

    /// <summary>
    /// Switches between the main and the side gun; the run refuses while a switch is under way.
    /// </summary>
    public void OnClickChangeGun()
    {
        bool isChanged = m_isMainGun ? LTUIInterface.instance.mInf.SelectSideGun() : LTUIInterface.instance.mInf.SelectMainGun();
        if (isChanged)
        {
            m_isMainGun = !m_isMainGun;
        }
    }

    /// <summary>
    /// The gun switch shows only while a side gun is equipped.
    /// </summary>
    public void ShowChangeGunButton()
    {
        m_buttonChangeGun.SetActive(GunManager.instance.GetIsDoubleGunEquipped());
    }

    public void HideChangeGunButton()
    {
        m_buttonChangeGun.SetActive(false);
    }

    public void OnClickShieldButton()
    {
        UseSkillItem((int)ItemIDCustom.Shield);
    }

    public void OnClickDoubleAttack()
    {
        UseSkillItem((int)ItemIDCustom.DoubleAttack);
    }

    /// <summary>
    /// Uses one of the power-up items held; with none held the run is held and its shop opens.
    /// </summary>
    private void UseSkillItem(int itemID)
    {
        if (ItemManager.instance.UseItem(itemID, 1))
        {
            LTUIInterface.instance.mInf.UseRoleSkill(itemID, true);
        }
        else if (LTUIInterface.instance.PauseGame())
        {
            GameSkillBuy.Show(itemID);
        }
    }

    /// <summary>
    /// The run is held and its pause menu opens; closing it shows the buttons again.
    /// </summary>
    public void OnClickPause()
    {
        if (LTUIInterface.instance.PauseGame())
        {
            SetState(false);
            PauseUI.Show();
        }
    }

    /// <summary>
    /// The equipped pet is called in: the run is held while its summon scene plays. With no pet the
    /// run is held and the pet is offered.
    /// </summary>
    public void OnClickSummonPet()
    {
        if (PetManagerY.EquippedPetItemID < 31)
        {
            if (LTUIInterface.instance.PauseGame())
            {
                GamePetBuy.Show();
            }
            return;
        }
        LTUIInterface.instance.SaveGameStateAndPause();
        PetSummonPanel.Show(PetManagerY.EquippedPetItemID);
    }

    /// <summary>
    /// The summon scene is over: the pet joins the run and the run goes on.
    /// </summary>
    public void OnPetSummoned()
    {
        LTUIInterface.instance.mInf.SummonPet();
        LTUIInterface.instance.ReverseGameState();
    }

    #endregion

    #region 提示

    public void ShowFinger(Vector3 screenPosition)
    {
        m_objectFinger.SetActive(true);
        m_objectFinger.transform.position = UICamera.ScreenToWorldPoint(screenPosition);
    }

    public void HideFinger()
    {
        m_objectFinger.SetActive(false);
    }

    /// <summary>
    /// The boss bar: its armour while it has some, else its life.
    /// </summary>
    public void ShowBossHP(float current, float max, bool isArmor)
    {
        m_objectBossHP.SetActive(true);
        float fill = max > 0 ? Mathf.Clamp01(current / max) : 0f;
        m_imageBossArmor.gameObject.SetActive(isArmor);
        if (isArmor)
        {
            m_imageBossArmor.fillAmount = fill;
        }
        else
        {
            m_imageBossHP.fillAmount = fill;
        }
    }

    public void HideBossHP()
    {
        m_objectBossHP.SetActive(false);
    }

    /// <summary>
    /// The boss warning shows for a while; then the boss comes.
    /// </summary>
    public void ShowBossTurnUpTip(CallBack_Void callback)
    {
        StartCoroutine(BossTurnUpTip(callback));
    }

    private IEnumerator BossTurnUpTip(CallBack_Void callback)
    {
        m_objectBossTurnUpTip.SetActive(true);
        yield return new WaitForSeconds(m_bossTurnUpTipTime);
        m_objectBossTurnUpTip.SetActive(false);
        if (callback != null)
        {
            callback();
        }
    }

    public void ShowDoubleAttackTip()
    {
        m_objectDoubleAttackTip.SetActive(true);
    }

    public void HideDoubleAttackTip()
    {
        m_objectDoubleAttackTip.SetActive(false);
    }

    public void PlayEffectThatGetProp()
    {
        Replay(m_objectGetPropEffect);
    }

    public void PlayBoxAni()
    {
        Replay(m_objectBoxAni);
    }

    private static void Replay(GameObject effect)
    {
        effect.SetActive(false);
        effect.SetActive(true);
    }

    public void ShowPlayerHP(float hp)
    {
        m_textPlayerHP.text = ((int)hp).ToString();
    }

    #endregion
}
