/// <summary>
/// Trade direction: Buy as zero, Sell as one.
/// </summary>
public enum TypeFishBuySell
{
    Buy = 0,
    Sell = 1
}
