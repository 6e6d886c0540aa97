/*
 * Sizes a progress bar to the ratio of two counts and prints them as "now/need".
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeProgressBar : MonoBehaviour {
    // up代表进度条
    public float m_barLength;
    public Image m_upBar;
    public Text m_progressText;
    // Use this for initialization
    public void Init(int nowTimes,int needTimes)
    {
        Vector2 tempVector2;
        // Width is nowTimes/needTimes of m_barLength, so 3 of 10 on a length of 200 gives 60, and
        // the current height is kept. A needTimes of 0 gives Infinity or NaN rather than an
        // exception.
        tempVector2.x = (float)nowTimes / (float)needTimes * m_barLength;
        tempVector2.y = m_upBar
            .GetComponent<RectTransform>()
            .rect
            .height;
        m_upBar
            .GetComponent<RectTransform>()
            .sizeDelta = tempVector2;
        m_progressText.text = nowTimes + "/" + needTimes;
    }
}
