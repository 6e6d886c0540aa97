/// <summary>
/// The kind of run, as the logs tell levels, endless and boss endless apart.
/// </summary>
public enum EGameModel
{
    Game = 0,
    Edless = 1,
    BossEndless = 2,
}
