/// <summary>
/// Holds a single server URL string as its only field.
/// </summary>
public class RiderConfig
{
    public string mServerURL;
}
