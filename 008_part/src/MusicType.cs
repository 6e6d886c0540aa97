/// <summary>
/// Twelve sound cues numbered zero to eleven; Dead is an alias sharing Die's value.
/// </summary>
public enum MusicType
{
    StartGame = 0,
    ScrollLeft = 1,
    ScrollRight = 2,
    ScrollUp = 3,
    ScrollDown = 4,
    Hurt = 5,
    GiftBag = 6,
    Resurrect = 7,
    Die = 8,
    Upgrade = 9,
    UpgradeMax = 10,
    EnterRainbow = 11,

    Dead = Die,
}
