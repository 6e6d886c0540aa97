using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The revive offer a death opens in level mode: reviving goes through LTUIInterface's paid (or
/// free) revive and the offer closes once the run goes on, also when a purchase answers later;
/// giving up, or letting the offer run out, fails the level. The seconds the offer has been shown are kept in
/// G_DataType.GameReviveTime.
/// </summary>
public class GameRevivePanel : MonoBehaviour
{
    private const string m_name = "GameRevivePanel";

    public static GameRevivePanel instance;

    public Text m_labelCost;
    public Text m_labelTime;
    public string m_stringFree = "免费复活";
    /// <summary>
    /// Seconds the offer stays open.
    /// </summary>
    public int m_reviveTime = 10;

    private float m_shownTime;
    private bool m_isShow;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, m_name, 0);
        instance.init();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.m_isShow = false;
        }
        UIManager.instance.HidePanel(m_name);
    }

    private void init()
    {
        m_isShow = true;
        m_shownTime = GameDataManager.getVali(G_DataType.GameReviveTime);
        if (m_labelCost != null)
        {
            m_labelCost.text = LTUIInterface.instance.CanFreeResurrect() ? m_stringFree : LTUIInterface.instance.getResurrectCost().ToString();
        }
        RefreshTime();
    }

    void Update()
    {
        if (!m_isShow)
        {
            return;
        }
        if (Master.GameState == GameState.Running)
        {
            Hide();
            return;
        }
        int before = (int)m_shownTime;
        m_shownTime += Time.deltaTime;
        if ((int)m_shownTime != before)
        {
            GameDataManager.setVal(G_DataType.GameReviveTime, (int)m_shownTime);
            RefreshTime();
        }
        if (m_shownTime >= m_reviveTime)
        {
            OnClickGiveUp();
        }
    }

    private void RefreshTime()
    {
        if (m_labelTime != null)
        {
            m_labelTime.text = Mathf.Max(0, m_reviveTime - (int)m_shownTime).ToString();
        }
    }

    public void OnClickRevive()
    {
        LTUIInterface.instance.PayPlayerResurrection(false);
        if (Master.GameState == GameState.Running)
        {
            Hide();
        }
    }

    public void OnClickGiveUp()
    {
        Hide();
        if (LevelModelManager.Instance != null)
        {
            LevelModelManager.Instance.OnLevelFail();
        }
    }
}
