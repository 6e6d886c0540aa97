/*游戏开始界面*/
using UnityEngine;
public class GuessBeginPanel : MonoBehaviour
{
    public const string Name = "GuessBeginPanel";

	private CallBack_Void callBack = null; // 回调
	
	public static GuessBeginPanel instance = null;
	
	/* Panel界面初始化完成 */
    void Awake()
    {
		instance = this;
    }
	
	/* 播放动画*/
	void OnEnable()
    {
		// Needs an Animation component on the same object with a clip named guessbegin; without
		// the component GetComponent returns null and Play throws.
		this.gameObject.GetComponent<Animation>().Play("guessbegin");
    }
	
	
	
	/* 动画播放完成 */
    void PlayEnd()
    {
		// The main panel's depth is the top panel's absolute z plus 500, so a top panel at z -200
		// gives 700; this runs before this panel hides itself.
		GameHelper.ShowPanelExpand(UIManager.instance, "UIGuessMainPanel",(int)Mathf.Abs(UIManager.instance.GetTopPanel().transform.localPosition.z)+500);
		UIManager.instance.HidePanel(Name, false);
    }
}
