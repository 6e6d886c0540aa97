/// <summary>
/// Animation states for a pet animator, numbered from zero at idle.
/// </summary>
public enum AnimatorState {

    Idle = 0,
    Tap,
    Feed,
    Boat,
    Born,
    Hungry,
    Upgrade
}
