/*
 * Sets the bar's width to m_barLength times rate, keeping its current height, and prints the
 * attribute. A length of 200 and rate 0.25 gives a width of 50.
 */
using UnityEngine.UI;

public class BarTextShow : UnityEngine.MonoBehaviour
{
    public float m_barLength;
    public Image m_bar;
    public Text m_attributeText;

    public void Init(float rate, int attribute)
    {
        if (m_barLength <=0)
            ZPStudio.Logger.Error("数据错误");
        UnityEngine.Vector2 size = new UnityEngine.Vector2();
        size.x = m_barLength * rate;
        size.y = m_bar.GetComponent<UnityEngine.RectTransform>().rect.height;
        m_bar.GetComponent<UnityEngine.RectTransform>().sizeDelta = size;

        m_attributeText.text = attribute.ToString();

    }
}
