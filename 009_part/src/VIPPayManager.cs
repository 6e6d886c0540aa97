/// <summary>
/// Holds static payment state: a callback, a pending level and VIP info text.
/// </summary>
public class VIPPayManager
{
    private static CallBack_Void_B callback;
    private static int level = -1;
    public static string m_vipInfoString = "";
}
