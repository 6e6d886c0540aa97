/// <summary>
/// Event carrying a level id; its tag equals EVT_TAG for listener routing.
/// </summary>
public class G_StartGameEvent : GameEvent
{
    public const string EVT_TAG = "G_StartGameEvent";

    public int curLevelId;

    public G_StartGameEvent(int levelId) : base("G_StartGameEvent")
    {
        this.curLevelId = levelId;
    }
}
