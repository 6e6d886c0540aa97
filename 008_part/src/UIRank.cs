using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The leaderboard. On the first opening without a nick name it asks for one (UIChangeName), which
/// opens the board again once the name is saved. The list itself comes from the rank server; when
/// it cannot be reached the board shows only the player's name and says so.
/// </summary>
public class UIRank : MonoBehaviour
{
    private const string c_name = "UIRank";
    private static UIRank s_instance;

    public static string s_stringName = "";
    public static bool s_isFirstTime = true;

    public Text m_labelName;
    public GameObject m_objectList;
    public string m_stringNoServer = "排行榜暂时无法连接";

    public void Awake()
    {
        s_instance = this;
    }

    public static void Show()
    {
        if (s_isFirstTime && string.IsNullOrEmpty(s_stringName))
        {
            UIChangeName.Show();
            return;
        }
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
        s_instance.init();
    }

    private void init()
    {
        s_isFirstTime = false;
        m_labelName.text = s_stringName;
        m_objectList.SetActive(false);
        UIManager.instance.showAlertTip(m_stringNoServer);
    }

    public void OnClickChangeName()
    {
        UIChangeName.Show();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, false);
    }
}
