/// <summary>
/// Plain data record of an ID, minimum and maximum interval, and price.
/// </summary>
public class CallsItem
{
    public int ID;
    public int minInterval;
    public int maxInterval;
    public int price;
}
