/*
 * Panel for entering a nickname. Empty input is rejected with a tip. Otherwise the name goes to
 * the SDK, and on success it is stored in UIRank, the rank panel is shown and this panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChangeName : MonoBehaviour
{
    public  const string c_name = ("YChangeName");
    public static UIChangeName instance;
    public InputField m_input;

    public void Awake()
    {
        UIChangeName.instance = this;
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        UIChangeName.instance.init();
    }

    private void init()
    {
        m_input.text = "";
    }

    /// <summary>
    /// Both cancelling and a successful rename clear UIRank's first-time flag.
    /// </summary>
    public void OnClose()
    {
        UIRank.s_isFirstTime = false;
        UIManager.instance.HidePanel(c_name, false);
    }
 
    public void OnClickGet()
    {
        if (string.IsNullOrEmpty(m_input.text))
        {
            UIManager.instance.showAlertTip("昵称不能为空!");
        }
        else
        {
            // The callback reads m_input.text when the SDK answers, not the value checked above; a
            // false result keeps the panel open.
            AldeniaManager.instance.aldeniaSDK.UpdateNickName(m_input.text, "", (bool isOK) =>
            {
                if (isOK)
                {
                    UIRank.s_stringName = m_input.text;
                    UIRank.Show();
                    OnClose();
                }
            });
        }
    }
}
