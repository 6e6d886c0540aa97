/// <summary>
/// Data record with an ID, interval bounds and a price, matching CallsItem's fields.
/// </summary>
public class RedPaperDistance
{
    public int ID;
    public int minInterval;
    public int maxInterval;
    public int price;
}
