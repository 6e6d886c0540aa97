/// <summary>
/// Asks the model of the character that sends it (the dispatch sender) to play an animation;
/// param picks the variant. A null sender reaches every model.
/// </summary>
public class AnimatorEvent : GameEvent
{
    public const string Name = "Player_Animator_Evt";

    public AnimatorEventType eventType;
    public int param;

    public AnimatorEvent(AnimatorEventType eventType, int param) : base(Name)
    {
        this.eventType = eventType;
        this.param = param;
    }
}
