/*
 * Shows a role-unlock panel. Show opens it by name and fills its two labels through the instance
 * set in Awake, and closing hides it and resumes the game.
 */
using UnityEngine;
using UnityEngine.UI;

// 解锁界面
public class UIGameBuyRole : MonoBehaviour
{
    const string c_name = "UIGameBuyRole";
    public static UIGameBuyRole s_instance;
    public UnityEngine.UI.Text m_labelButtonGet;
    public UnityEngine.UI.Text m_labelInfoGet;

    public void Awake()
    {
        s_instance = this;
    }

    public static void Show(int id, int type = 0)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        s_instance.initLabel();
    }

    void initLabel()
    {
        m_labelInfoGet.text = "解锁当前角色，永久为您抢钱！";

        m_labelButtonGet.text = "永久拥有";
    }

    public void onClickClose()
    {
        UIManager.instance.HidePanel(c_name, false);
        // Unlike UIGameBuy, closing here resumes the game every time.
        LTUIInterface.instance.ResumeGame();
    }
}
