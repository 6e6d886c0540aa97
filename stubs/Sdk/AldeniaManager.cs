// Channel-SDK stand-in (Aldenia): its log sender writes each log as one log line and nothing is sent;
// its server calls (CD keys, nick names, old rank) answer as an unreachable server would, and the carrier
// checks answer that the player is on no carrier.
public class AldeniaManager
{
    public static AldeniaManager instance = new AldeniaManager();

    public AldeniaLogSender logSender = new AldeniaLogSender();

    public AldeniaSDK aldeniaSDK = new AldeniaSDK();

    public class AldeniaLogSender
    {
        public void SendDebugLog(bool isPage, int id, string extra)
        {
            UnityEngine.Debug.Log("AldeniaManager.SendDebugLog " + (isPage ? "page " : "button ") + id + " " + extra);
        }

        public void SendPageLog(bool isPage, string fromPage, string toPage, string button)
        {
            UnityEngine.Debug.Log("AldeniaManager.SendPageLog " + (isPage ? "page " : "button ") + fromPage + " -> " + toPage + " " + button);
        }

        public void sendPlayLog(bool win)
        {
            UnityEngine.Debug.Log("AldeniaManager.sendPlayLog " + (win ? "win" : "fail"));
        }
    }

    public class AldeniaSDK
    {
        public void getCDKeyData(string code)
        {
            UnityEngine.Debug.Log("AldeniaManager.getCDKeyData " + code + ": server unreachable");
        }

        public void UpdateNickName(string nickName, string extra, System.Action<bool> callback)
        {
            UnityEngine.Debug.Log("AldeniaManager.UpdateNickName " + nickName + ": server unreachable");
            if (callback != null)
            {
                callback(false);
            }
        }

        public void openOldRank(string user, string page)
        {
            UnityEngine.Debug.Log("AldeniaManager.openOldRank " + page + ": server unreachable");
        }

        public bool IsCM()
        {
            return false;
        }

        public bool IsCMMM()
        {
            return false;
        }
    }
}
