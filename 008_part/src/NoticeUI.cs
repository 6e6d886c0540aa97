/*
 * Shows one message panel with confirm and close actions that report true or false to a single
 * stored callback, and can hide itself after a timeout. Awake stores the scene object as the
 * static instance, so the first Show relies on ShowPanelExpand activating the panel before
 * ShowPage runs. A Show while the panel is visible keeps the new message in the delay fields and
 * applies it 0.1 seconds later, replacing the earlier message and callback.
 */
using UnityEngine;
using UnityEngine.UI;


public class NoticeUI : MonoBehaviour
{
    private const string Name = "NoticeUI";
    public static NoticeUI instance;

    public Text labMessage;

    private float timeToClose = -1;
    private CallBack_Void_B callback;

    private string delayMsg;
    private CallBack_Void_B delayCallback;
    private float delayTimeToClose = 0;

    public static void Show(string message, CallBack_Void_B callback, float timeToClose = 0, int depth = 0)
    {
        if (instance != null && instance.gameObject.activeSelf)
        {
            instance.delayMsg = message;
            instance.delayCallback = callback;
            instance.delayTimeToClose = timeToClose;
            instance.Invoke("RefreshPageDelay", 0.1f);
        }
        else
        {
            GameHelper.ShowPanelExpand(UIManager.instance, Name, depth);
            instance.ShowPage(message, callback,timeToClose);
        }
    }

    private void RefreshPageDelay()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, Name, 0);
        ShowPage(delayMsg, delayCallback, delayTimeToClose);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(string message, CallBack_Void_B callback, float timeToClose)
    {
        labMessage.text = message;

        this.callback = callback;
        this.timeToClose = timeToClose;

        // Cancelling first makes only the newest timeout count. A zero or negative time leaves the
        // panel open until a button is pressed.
        CancelInvoke("Hide");
        if (timeToClose > 0)
        {
            Invoke("Hide", timeToClose);
        }
    }

    public void Hide()
    {
        UIManager.instance.HidePanel(Name);
    }

    public void OnConfirm()
    {
        if (callback != null)
        {
            callback(true);
        }
        Hide();
    }

    /// <summary>
    /// Unlike OnClose, this also cancels a pending auto-hide.
    /// </summary>
    public void Close()
    {
        if (callback != null)
        {
            callback(false);
        }
        CancelInvoke("Hide");
        Hide();
    }

    public void OnClose()
    {
        if (callback != null)
        {
            callback(false);
        }
        Hide();
    }
}
