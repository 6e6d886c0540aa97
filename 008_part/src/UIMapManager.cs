/// <summary>
/// Opens the level map of the menu, where a level is chosen to play.
/// </summary>
public class UIMapManager
{
    private static UIMapManager s_instance;

    public static UIMapManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new UIMapManager();
            }
            return s_instance;
        }
    }

    public void ShowMap()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, LevelMapUI.PanelName);
    }
}
