/// <summary>
/// A level's type id (ModelLevelMessage.levelType) as the run's target banner reads it: GameRunN is
/// type N.
/// </summary>
public enum levelTypeInUI
{
    GameRun6 = 6,
    GameRun10 = 10,
    GameRun20 = 20,
    GameRun26 = 26,
    GameRun28 = 28,
    GameRun32 = 32,
    cut_rope = 33,
    elminate_all_enemy = 34,
}
