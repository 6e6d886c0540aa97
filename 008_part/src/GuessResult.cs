/// <summary>
/// Three guess outcomes, Win, Lose and BigWin, numbered zero to two.
/// </summary>
public enum GuessResult
{
    Win = 0,
    Lose = 1,
    BigWin = 2
}
