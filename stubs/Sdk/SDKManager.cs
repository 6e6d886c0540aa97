// SDK stand-in for the channel's native SDK: its report of a purchase made with coins or diamonds and of a
// pause is one log line, nothing is sent; its login reaches no server.
public class SDKManager
{
    public static SDKManager instance = new SDKManager();

    /// <summary>The channel SDK's low-end device flag; this machine is not one.</summary>
    public bool lowDevice = false;

    public SdkInstance sdkInstance = new SdkInstance();

    public class SdkInstance
    {
        public void buy(string itemName, int count, string currency, int price)
        {
            UnityEngine.Debug.Log("SDKManager.buy " + itemName + " x" + count + " for " + price + " " + currency);
        }

        public void OnGamePause()
        {
            UnityEngine.Debug.Log("SDKManager.OnGamePause");
        }

        /// <summary>The channel's login server is not reached, so no login result comes back.</summary>
        public void Login()
        {
            UnityEngine.Debug.Log("SDKManager.Login: server unreachable");
        }
    }
}
