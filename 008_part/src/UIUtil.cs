using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 各种界面通用的辅助静态类，避免代码重复。
/// </summary>
public class UIUtil
{
    /// <summary>
    /// The label depends on aldeniaSDK.IsCMMM(); every other case gets the second text.
    /// </summary>
    public static String getPushBuyBtnText()
    {
        if (AldeniaManager.instance.aldeniaSDK.IsCMMM())
        {
            return "立即购买";
        }
        return "立即拥有";
    }
}
