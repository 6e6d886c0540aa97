/// <summary>
/// Contract for fetching a description string for an addition id number.
/// </summary>
public interface VIPInf
{
    string GetAdditionDesc(int additionId);
}
