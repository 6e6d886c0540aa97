using System.Collections.Generic;

// Billing stand-in data: one bundle of the channel's charge list, by tag, with the items it delivers.
public class ChargeItem
{
    public string tag;
    public List<ChargeItemContent> content = new List<ChargeItemContent>();
}
