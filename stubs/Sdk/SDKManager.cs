// SDK stand-in for the channel's native SDK: its report of a purchase made with coins or diamonds is one log line;
// nothing is sent.
public class SDKManager
{
    public static SDKManager instance = new SDKManager();

    public SdkInstance sdkInstance = new SdkInstance();

    public class SdkInstance
    {
        public void buy(string itemName, int count, string currency, int price)
        {
            UnityEngine.Debug.Log("SDKManager.buy " + itemName + " x" + count + " for " + price + " " + currency);
        }
    }
}
