/*游戏结算界面*/
using System;
using UnityEngine;

/* 结算界面显示在最顶层的Panel，在这里我并没有新建一个预设，而是直接显示完整预设中的对应部分 */
[System.Serializable]
public class GuessAlertPanel
{
	/// <summary>
	/// Being a plain serializable class, these references are set in the inspector of the component
	/// that holds a field of this type.
	/// </summary>
	public UnityEngine.GameObject AlertPanelObj;
	public AlertPanel_FirstLine FirstLine;
	public AlertPanel_HintLine HintLine;
	public GameObject SecondLine_Exit;
    public AlertPanel_SecondLine_Lose SecondLine_Lose;
}
