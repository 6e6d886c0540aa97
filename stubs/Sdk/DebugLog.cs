// Analytics stand-in for page and button logs: each log is one log line, nothing is sent.
public class DebugLog
{
    public static void SendButtonLog(ButtonID buttonId, string extra = "")
    {
        UnityEngine.Debug.Log("DebugLog.SendButtonLog " + buttonId + " " + extra);
    }

    public static void SendPageLog(PageID pageId)
    {
        UnityEngine.Debug.Log("DebugLog.SendPageLog " + pageId);
    }
}
