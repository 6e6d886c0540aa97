/*
 * Groups Text and Image references into serializable classes so that a component's inspector can
 * wire up each part of the guess result screen: the currency readouts at the top and bottom, the
 * refresh button's cost, the reward entries and the big-win display. None of these classes
 * contains logic; several simply pair a number label with its icon, while the reward and big-win
 * classes add a name label beside the image.
 */
using UnityEngine;

/* 游戏结算界面顶部显示的砖石，筹码信息 */
[System.Serializable]
public class GuessTopInfo
{
	public GuessDaiBiInfo daibiInfo_1;
	public GuessDaiBiInfo daibiInfo_2;
}
/* 游戏结算界面底部显示的砖石，筹码信息 */
[System.Serializable]
public class GuessCostInfo
{
	public UnityEngine.UI.Text daibi_num;  // 筹码控件
	public UnityEngine.UI.Image daibi_sprite; // 筹码图片
}

/* 游戏结算界面砖石，筹码信息具体每一个的内容 */
[System.Serializable]
public class GuessDaiBiInfo
{
	public UnityEngine.UI.Text daibi_num;
	public UnityEngine.UI.Image daibi_sprite;
}

/* 话费刷新的刷新按钮的显示内容结构 */
[System.Serializable]
public class GuessRefreshLine
{
	public UnityEngine.UI.Text daibi_num;
	public UnityEngine.UI.Image daibi_sprite;
}

/* 获奖信息界面，显示所有可以获得的筹码数值 */
[System.Serializable]
public class GuessRewardInfo
{
	public UnityEngine.UI.Image RewardItem;  // 筹码控件
	public UnityEngine.UI.Text RewardName;
	public UnityEngine.UI.Text NumLabel;
}

/* 显示奖励的BigWin界面图片信息 */
[System.Serializable]
public class GuessWinPanel
{
	public GameObject BigWinPanelObj;
	public UnityEngine.UI.Image RewardItem_sprite;
	public UnityEngine.UI.Text RewardItemName;
}
