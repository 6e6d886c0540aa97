// Billing stand-in data: an item and its count inside a ChargeItem bundle.
public class ChargeItemContent
{
    public int itemId;
    public int nums;
}
