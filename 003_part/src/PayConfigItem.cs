/// <summary>
/// A row of the pay-config table: what one pay point costs. A price of 0 or less is not asked;
/// priceInLess is how much currency to top up when the player has too little.
/// </summary>
public class PayConfigItem
{
    public int payID;
    public int itemId;
    public int priceInFragment;
    public int buyInFragmentId = -1;
    public int priceInCoin;
    public int priceInDiamond;
    public float priceInMoney;
    public int priceInLess;
}
