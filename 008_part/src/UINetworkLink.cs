using UnityEngine;

/// <summary>
/// Shown at start-up when there is no network: the player can ask to connect, which sets the
/// payment operator up a moment later, or go on without it.
/// </summary>
public class UINetworkLink : MonoBehaviour
{
    public const string c_name = "UINetworkLink";

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, UIManager.instance.GetTopPanelZ() + 1);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }

    public void OnClickLink()
    {
        NetworkHelper.instance.openNet();
        Hide();
    }

    public void OnClose()
    {
        Hide();
    }
}
