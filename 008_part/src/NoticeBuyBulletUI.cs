/*
 * Shows a bullet purchase prompt whose confirm button logs a pay intent and starts the "propgift"
 * payment. A successful payment, or the close button, resumes the game and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class NoticeBuyBulletUI : MonoBehaviour
{
    private const string Name = "NoticeBuyBulletUI";
    public GameObject rlFinger;

    public static void Show( int depth = -1)
    { 
        // A negative depth places the panel 500 above the current top panel. For example, a top z
        // of 1200 gives 1700.
        if (depth < 0)
        {
            depth = UIManager.instance.GetTopPanelZ() + 500;
        }
        GameHelper.ShowPanelExpand(UIManager.instance, Name, depth);
    }

    void OnEnable()
    {
        // The hint finger is re-read from data each time the panel becomes active.
        rlFinger.SetActive(DataController.instance.GetShowFingerInButton());
    }

    public void OnConfirm()
    {
           
        LogSender.SaveIntentPayInfo(PayReason.Propshop, -805, -1, -1, PayPos.RowingUIRowingPayPanel, ""); 
        PaymentManager.instance.StartPayByTag(-1, "propgift", 1, OnPayResult); 
    }

    private void OnPayResult(bool result, int param1, int param2)
    {
        if (result)
        {
            OnClose();
        }
    }



    public void OnClose()
    { 
        LTUIInterface.instance.ResumeGame();
        UIManager.instance.HidePanel(Name);
    }
}
