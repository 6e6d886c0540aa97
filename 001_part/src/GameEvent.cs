/// <summary>
/// Base event whose Tag string selects which dispatcher listeners receive it.
/// </summary>
public class GameEvent
{
    public string Tag;

    public GameEvent(string tag)
    {
        this.Tag = tag;
    }
}
