/// <summary>
/// Lazily created singleton that swaps the stored selected level ID for a marker chosen by
/// gameModel: -3, -4 or -2 for the three listed modes, with any other value leaving it as it is.
/// restoreLevel writes the saved ID back, so switchLevel must run first, or 0 is restored.
/// </summary>
public class LogHelper
{
    static LogHelper s_intance;

    public static LogHelper intance
    {
        get
        {
            if (s_intance == null)
            {
                s_intance = new LogHelper();
            }
            return s_intance;
        }
    }

    private int m_oldGameLvel;
    public int gameModel = (int)EGameModel.Game;
    public void switchLevel()
    {
        m_oldGameLvel = GameDataManager.getVali(G_DataType.CURRENT_SELECTED_LEVEL_ID);
        switch(gameModel)
        {
            case (int)EGameModel.BossEndless:
                GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, -3);
                break;
            case (int)EGameModel.Game:
                GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, -4);
                break;
            case (int)EGameModel.Edless:
                GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, -2);
                break;
        }
    }

    public void restoreLevel()
    {
        GameDataManager.setVal(G_DataType.CURRENT_SELECTED_LEVEL_ID, m_oldGameLvel);
    }
}
