/// <summary>
/// Kept in the GAME_CHANNEL slot; 0 is the unset slot, so no channel takes it.
/// </summary>
public enum GameChannel
{
    Q360 = 1,
}
