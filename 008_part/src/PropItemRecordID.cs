/// <summary>
/// Where a prop was used, as the pay-intent log records it.
/// </summary>
public enum PropItemRecordID
{
    USED_IN_RESUME = 1,
}
