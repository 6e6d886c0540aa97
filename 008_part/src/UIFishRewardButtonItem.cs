/*
 * Shows a fish's weight and length on two labels, filled once when init stores the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFishRewardButtonItem : MonoBehaviour
{
    FishData m_fish = null;
    public Text m_labelWeight = null;
    public Text m_labelHeight = null;

    public void init( FishData data )
    {
        m_fish = data;
        Refresh();
    }

    void Refresh()
    {
        // N2 gives two decimals, so 3.456 shows as 3.46.
        m_labelWeight.text = string.Format( "重量:{0:N2}kg", m_fish.weight );
        m_labelHeight.text = string.Format( "长度:{0:N2}cm", m_fish.length );
    }
}
