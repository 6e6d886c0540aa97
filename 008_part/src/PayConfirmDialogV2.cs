/*
 * Follows the same confirm and cancel flow as PayConfirmDialog, but shows a caller-supplied
 * message and no logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayConfirmDialogV2 : MonoBehaviour
{
    private const string Name = "PayConfirmDialogV2";
    public Text labMessage;

    private static PayConfirmDialogV2 instance;
    private OnConfirmPaymentListener callback;

    public static void Show(string msg, OnConfirmPaymentListener callback)
    {
        int depth = LTUIInterface.instance.GetTopDepth() + 1500;
        // Depth is the top depth plus 1500, capped at 6000. For example, a top depth of 5000 gives
        // 6000 instead of 6500.
        depth = Mathf.Min(depth, 6000);
        GameHelper.ShowPanelExpand(UIManager.instance, Name, depth);
        instance.ShowPage(msg, callback);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(string msg, OnConfirmPaymentListener callback)
    {
        this.callback = callback;
        labMessage.text = msg;
    }

    public void OnConfirm()
    {
        ClosePage(true);
        if (callback != null)
        {
            callback.OnConfirm();
        }
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    void ClosePage(bool result)
    {
        UIManager.instance.HidePanel(Name);
        if (result == false && callback != null)
        {
            callback.OnCancel();
        }
    }
}
