/// <summary>
/// Level types numbered 1 (GetPickup) to 13 (Enemy); default 0 matches none.
/// </summary>
public enum LevelType
{
    GetPickup = 1,
    GetObstacle,
    GetProp,
    RunDistance,
    RunTime,
    KillBoss,
    CatchNPC,
    CatchRide,
    BuffPropMatch,
    BossWar,
    GetCoins,
    GetScores,
    Enemy,
}
