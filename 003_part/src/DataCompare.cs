/*
 * Shows an old and a new attribute as two bars scaled against maxNum, plus a label with the old
 * value and the coloured difference. Each bar's width is the value / maxNum * m_barMaxLength, and
 * its height is kept.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataCompare : UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Image m_upBar;
    public UnityEngine.UI.Image m_downBar;
    public UnityEngine.UI.Text m_dataCompareText;
    public int m_barMaxLength = 500;

    public bool m_isShowMinus = false;

    public void Init(int preAttribute, int afterAttribute,float maxNum)
    {
        // When the value drops, the label shows the new value with +(0), the top bar shows the new
        // value and the bottom bar is collapsed to width 0.
        if (preAttribute >afterAttribute)
        {
            m_dataCompareText.text = NumCompareToClolrString(afterAttribute, afterAttribute);
            Vector2 upSize = new Vector2();
            upSize.x = afterAttribute / maxNum * m_barMaxLength;           
            upSize.y = m_upBar.GetComponent<UnityEngine.RectTransform>().rect.height;
            m_upBar.GetComponent<UnityEngine.RectTransform>().sizeDelta = upSize;
            upSize.x = 0;
            upSize.y = m_downBar.GetComponent<UnityEngine.RectTransform>().rect.height;
            m_downBar.GetComponent<UnityEngine.RectTransform>().sizeDelta = upSize;
            return;
        }
        m_dataCompareText.text = NumCompareToClolrString(preAttribute, afterAttribute);
        Vector2 size = new Vector2();
        // An int divided by the float maxNum is not truncated: 50 over 200 with length 500 gives
        // 125.
        size.x = preAttribute / maxNum * m_barMaxLength;
        size.y = m_upBar.GetComponent<UnityEngine.RectTransform>().rect.height;
        m_upBar.GetComponent<UnityEngine.RectTransform>().sizeDelta = size;
        size.x = afterAttribute / maxNum * m_barMaxLength;
        size.y = m_downBar.GetComponent<UnityEngine.RectTransform>().rect.height;
        m_downBar.GetComponent<UnityEngine.RectTransform>().sizeDelta = size;
    }

    private string AppendStringWithColor(string pre,string after)
    {
        return pre+"<color=#7FFF00>+(" + after + ")</color>";
    }
    private string NumCompareToClolrString(int preNum,int afterNum)
    {
        // afterNum becomes the difference: 80 and 95 give "80" followed by a green "+(15)".
        afterNum -= preNum;
        if (m_isShowMinus && afterNum<0)
        {
            return (preNum.ToString() + "<color=#FF3030>-(" + UnityEngine.Mathf.Abs(afterNum).ToString() + ")</color>");
        }
        // Without m_isShowMinus, a negative difference is clamped, so 80 and 70 read "80+(0)".
        afterNum = UnityEngine.Mathf.Max(0,afterNum);
        return (preNum.ToString() + "<color=#7FFF00>+(" + afterNum.ToString() + ")</color>");
    }
}
