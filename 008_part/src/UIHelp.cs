/*
 * Shows a help panel whose text is filled once at Start from the payment SDK's help, and hides it
 * again on close.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHelp : MonoBehaviour {

    private const string c_name = "UIHelp";

    #region unity field

    public Text help;

    #endregion

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
    }

    void Start () {
        help.text = PaymentManager.instance.paymentSdk.getHelp();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(c_name, true);
    }
}
