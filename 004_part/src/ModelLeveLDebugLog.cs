/*
 * Sends button or page ids as debug logs, with true marking a page, false a button, and empty
 * text.
 */
using UnityEngine;

/// <summary>
/// 模式关卡错误日志
/// </summary>
public class ModelLeveLDebugLog
{
    public static void SendButtonLog(ModelLevelButtonID btnId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(false, (int)btnId, "");
    }


    public static void SendPageLog(ModelLevelPageID pageId)
    {
        AldeniaManager.instance.logSender.SendDebugLog(true, (int)pageId, "");
    }
}
