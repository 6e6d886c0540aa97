using UnityEngine;

/// <summary>
/// The mode screen the game opens on once loaded; it leads on to the role screen, which comes back
/// here when closed.
/// </summary>
public class SelectModelUI : MonoBehaviour
{
    public const string c_name = "SelectModelUI";

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name);
    }

    public void OnClickStart()
    {
        Hide();
        UIMain.Show();
    }
}
