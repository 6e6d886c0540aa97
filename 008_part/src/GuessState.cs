/// <summary>
/// Four guessing states numbered zero to three, ChooseStart through Refreshing.
/// </summary>
public enum GuessState
{
    ChooseStart = 0,
    Choosing = 1,
    Choosed = 2,
    Refreshing = 3
}
