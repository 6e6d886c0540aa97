// Analytics stand-in: each report is one log line, nothing is sent.
public class LogSender
{
    public enum UIType
    {
        GameRunProp,
    }

    public static void SaveIntentPayInfo(PayReason reason, int itemId, int level, int extra, PayPosCustom pos, string info = "")
    {
        UnityEngine.Debug.Log("LogSender.SaveIntentPayInfo " + reason + " " + itemId + " " + level + " " + extra + " " + pos + " " + info);
    }

    public static void SaveIntentPayInfo(PayReason reason, int itemId, int level, int extra, int pos, string info)
    {
        UnityEngine.Debug.Log("LogSender.SaveIntentPayInfo " + reason + " " + itemId + " " + level + " " + extra + " " + pos + " " + info);
    }
}
