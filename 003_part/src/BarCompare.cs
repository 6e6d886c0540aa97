/*
 * Fills m_upBar by the ratio of the old to the new attribute: 30 against 60 gives fillAmount 0.5.
 * Bad input is logged, but the fill is still set.
 */
using UnityEngine.UI;

public class BarCompare:UnityEngine.MonoBehaviour
{
    public UnityEngine.UI.Image m_upBar;
    public float m_barLength;

    public void Init(int preAttribute,int afterAttribute)
    {
        if (preAttribute > afterAttribute || afterAttribute <=0 || m_barLength <=0)
        {
            ZPStudio.Logger.Error("數據異常");
        }
        float num = preAttribute *1.0f / afterAttribute;

        m_upBar.fillAmount = num;

    }
}
