// Channel-SDK stand-in (Aldenia): its log sender writes each log as one log line; nothing is sent.
public class AldeniaManager
{
    public static AldeniaManager instance = new AldeniaManager();

    public AldeniaLogSender logSender = new AldeniaLogSender();

    public class AldeniaLogSender
    {
        public void SendDebugLog(bool isPage, int id, string extra)
        {
            UnityEngine.Debug.Log("AldeniaManager.SendDebugLog " + (isPage ? "page " : "button ") + id + " " + extra);
        }
    }
}
