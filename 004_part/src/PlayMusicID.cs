/// <summary>
/// Sound ids that the level-mode screens pass to ModelLevelInterface.PlayMusic.
/// </summary>
public enum PlayMusicID
{
    获得奖励,
}
