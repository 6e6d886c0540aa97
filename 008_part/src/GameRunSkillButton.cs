/*
 * Shows one companion skill button during a run: it holds a per-button cooldown in seconds that
 * Update counts down only while the run state holds, redrawing the fill, number, icon and upgrade
 * badge each frame it changes. A click either uses the skill and starts the cooldown taken from
 * the shared skill list in GameRunSkillUI, or pauses the game to open the upgrade panel. An item
 * upgrade event for the same companion clears the cooldown at once.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameRunSkillButton : MonoBehaviour {
    CompanionConfig m_compaionConfig;
    public Image m_imageCD;
    public Text m_textCD;

    public Image m_imageIcon;
    public GameObject m_objectPoint;
    public Text m_textUpgrade;
    float m_time;

    public string m_stringTitle;
    public string m_stringInfo;

    /// <summary>
    /// Must run before clicks or refreshes, since every other method reads the companion config
    /// found here; it also starts with no cooldown.
    /// </summary>
    public void init(int itemID)
    {
        m_compaionConfig = CompanionManager.instance.getCompanionByItemID(itemID);
        m_time = 0;
        Refresh();
    }

    void Refresh()
    {
        RefreshProgressCD();
        RefreshTextCD();
        RefreshIcon();
        RefreshPoint();

    }
    void RefreshPoint()
    {
        if (m_compaionConfig.isGet())
        {
            m_objectPoint.SetActive(true);
            // Badge shows levels still to gain, for example max 10 at level 7 shows 3.
            m_textUpgrade.text = (m_compaionConfig.getMaxLevel() - m_compaionConfig.Iitem.Level).ToString();
        }
        else
        {
            m_objectPoint.SetActive(false);
        }
    }

    void RefreshIcon()
    {
        GameHelper.SetSpriteCustom(m_imageIcon, m_compaionConfig.headIcon);
    }

    void RefreshTextCD()
    {
        // At zero or below the number is blanked, so an idle button shows only the fill.
        if (m_time <= 0)
        {
            m_textCD.text = null;
        }
        else
        {
            m_textCD.text = m_time.ToString("N0");
        }

    }

    void RefreshProgressCD()
    {
        // The fill assumes a ten-second scale, so 5 seconds left gives 0.5.
        m_imageCD.fillAmount = m_time / 10;
    }

    // Update is called once per frame
    public void Update()
    {
        if (LTUIInterface.instance.mInf.IsGameRunState())
        {
            if (m_time > 0)
            {
                // Mathf.Max stops the countdown at exactly 0, which the click and text checks
                // treat as ready.
                m_time = Mathf.Max(0, m_time - Time.deltaTime);
                Refresh();
            }

        }
    }

    /// <summary>
    /// The index selects the entry in GameRunSkillUI.s_listSkill, which holds skills in the order
    /// of the level's skill IDs.
    /// </summary>
    public void OnClickSkill(int index)
    {
        //该系统没有开启
        if (!LTUIInterface.instance.IsGameRunState())
        {
        }
        else if (GameDataManager.getVali(G_DataType.G_DataType_Positon) == 1)
        {


            UIManager.instance.showAlertTip("技能暂时不可用!");


        }
        else if (m_time > 0)
        {
            // The upgrade panel opens only if pausing succeeds, and its close callback resumes the
            // game.
            if (LTUIInterface.instance.PauseGame())
            {
                UICompanionUpgrade.Show(m_compaionConfig.index, false, () =>
                {
                    LTUIInterface.instance.ResumeGame();
                });
            }
            else
            {
                UIManager.instance.showAlertTip("技能正在恢复中！");
            }

        }
        else if (m_compaionConfig.isGet())
        {
            // The cooldown starts only when the skill reports success.
            if (useSkill(GameRunSkillUI.s_listSkill[index]))
            {
                m_time = GameRunSkillUI.s_listSkill[index].cdTime;
            }
            else
            {
                UIManager.instance.showAlertTip("技能暂时不可用!");
            }
        }
        else 
        {
            if(LTUIInterface.instance.PauseGame())
            {
                UICompanionUpgrade.Show(m_compaionConfig.index, false, () =>
                {
                    LTUIInterface.instance.ResumeGame();
                });
            }
            

        }
                
          
    }

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", onLevelEvent);
    }
    public void OnDisable()
    {

        GameEventDispatcher.removeListener("ItemUpgradeEvent", onLevelEvent);
    }
    void onLevelEvent(object sender, GameEvent evt)
    {
        ItemUpgradeEvent evt1 = (ItemUpgradeEvent)evt;
        // Events for other companions are ignored; a match drops any running cooldown.
        if (((int)evt1.itemId) == m_compaionConfig.itemID)
        {
            m_time = 0;
            Refresh();
        }
    }

    bool useSkill(SkillV2 skill)
    {
        UIManager.instance.showAlertTip("技能使用成功!");

        return true;
    }

}
