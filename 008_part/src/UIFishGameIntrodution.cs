/*
 * Shows a panel with no behaviour beyond closing: Show stores a callback, and OnClose hides the
 * panel and then runs that callback if one was given.
 */
using UnityEngine;

public class UIFishGameIntrodution : MonoBehaviour
{
  private const string c_name = "UIFishGameIntrodution";

  public static UIFishGameIntrodution instance;

  private CallBack_Void m_callback;

  public void Awake()
  {
    instance = this;
  }

  public static void Show(CallBack_Void callback)
  {
    GameHelper.ShowPanelExpand(UIManager.instance, c_name);
    instance.init(callback);
  }

  private void init(CallBack_Void callback)
  {
    m_callback = callback;
  }

  public void OnClose()
  {
    UIManager.instance.HidePanel(c_name);
    if (m_callback != null)
    {
      m_callback();
    }
  }
}
