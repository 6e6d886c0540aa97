/*
 * Shows a countdown in m_textTime, refreshed once per second by the UpdateTime coroutine that init
 * starts. Once the finish time is reached, the finish callback is invoked on every tick, not just
 * once.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

/// <summary>
/// 倒计时文本。
/// 到达结束时间后每秒调用结束回调。
/// </summary>
public class UITimer : MonoBehaviour
{
    /// <summary>
    /// 时间格式
    /// </summary>
    private string m_stringFormat;

    /// <summary>
    /// 结束时间
    /// </summary>
    private DateTime m_timeFinish;

    /// <summary>
    /// 时间文本
    /// </summary>
    public Text m_textTime;

    /// <summary>
    /// 回调
    /// </summary>
    private CallBack_Void m_callbackFinish;

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="callback_finish">结束回调</param>
    /// <param name="timeFinish">结束时间</param>
    /// <param name="type">显示方式</param>
    /// <param name="isClearLastTime">是否清除现存时间</param>
    public void init(CallBack_Void callback_finish, DateTime timeFinish, TypeTimer type = TypeTimer.Hours_Minuts_Seconds, bool isClearLastTime = false)
    {
        // StartCoroutine fails on an inactive object, so while disabled init changes nothing and
        // keeps the previous callback, format and finish time.
        if (!isActiveAndEnabled)
        {
            return;
        }
        m_callbackFinish = callback_finish;
        // 清除现存时间或已到结束时间时，才使用新的结束时间。
        if (isClearLastTime || DateTime.Compare(DateTime.Now, m_timeFinish) >= 0)
        {
            // m_timeFinish starts as DateTime.MinValue, so the first call on a component always
            // takes the new finish time.
            m_timeFinish = timeFinish;
        }
        // Format slots are {0} hours, {1} minutes, {2} seconds, {3} hours*60+minutes and {4} whole
        // total seconds. With 1:05:07 left, the three types show 01:05:07, 65:07 and 3907.
        switch (type)
        {
            case TypeTimer.Hours_Minuts_Seconds:
                m_stringFormat = "{0:D2}:{1:D2}:{2:D2}";
                break;
            case TypeTimer.Minuts_Seconds:
                m_stringFormat = "{3:D2}:{2:D2}";
                break;
            default :
                m_stringFormat = "{4}";
                break;                
        }
        // Stopping by name before starting keeps a single UpdateTime loop running across repeated
        // init calls.
        StopCoroutine("UpdateTime");
        StartCoroutine("UpdateTime");
    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdateTime()
    {
        while (true)
        {
            if (DateTime.Compare(DateTime.Now, m_timeFinish) >= 0)
            {
                if (m_callbackFinish != null)
                    m_callbackFinish();               
            }
            TimeSpan time = m_timeFinish - DateTime.Now;
            m_textTime.text = string.Format(m_stringFormat, time.Hours, time.Minutes, time.Seconds, time.Hours * 60 + time.Minutes, (int)time.TotalSeconds);
            yield return new WaitForSeconds(1.0f);

        }
    }
}
