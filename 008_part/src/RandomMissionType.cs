/// <summary>
/// Random mission kinds, None as zero, then five mission types numbered one to five.
/// </summary>
public enum RandomMissionType
{
    None = 0,
    Xiaobai = 1,
    TresureBox = 2,
    CoinBag = 3,
    PropItem = 4,
    PlayerRank = 5
}
