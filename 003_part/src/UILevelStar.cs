/*
 * Shows a count as a row of filled and empty image slots. When the count drops, it spawns a copy
 * of m_fallingBlood on the highest slot that was filled before.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UILevelStar : MonoBehaviour {
    public List<Image> m_listBlood;
    public Image m_fallingBlood;
    public Sprite m_stringBlood;
    public Sprite m_stringEmpty;
    int m_bloodNumber;

    public void init(int var)
    {
        // Compares against the previous count before replacing it. Going from 3 to 1 spawns one
        // copy, on slot index 2.
        if (m_bloodNumber > var && m_fallingBlood != null)
        {
            GameObject newFalling = GameObject.Instantiate<GameObject>(m_fallingBlood.gameObject);
            newFalling.transform.SetParent(m_listBlood[m_bloodNumber - 1].transform);
            newFalling.transform.localPosition = Vector3.zero;
            newFalling.transform.localScale = m_listBlood[m_bloodNumber - 1].transform.localScale;
            newFalling.SetActive(true);
        }
        // Keeps the count within 0 and the slot count, so 7 with 5 slots fills all 5.
        m_bloodNumber = Mathf.Clamp(var, 0, m_listBlood.Count);
        if(m_stringBlood == null && m_listBlood.Count > 0)
        {
            // With no filled sprite assigned, the first slot's current sprite is taken as the
            // filled one.
            m_stringBlood = m_listBlood[0].sprite;
        }
        for (int i = 0; i < m_listBlood.Count; i++)
        {
            m_listBlood[i].SetSpriteCustom(i < m_bloodNumber ? m_stringBlood : m_stringEmpty);
        }
    }
    public int GetBloodNumber()
    {
        return m_bloodNumber;
    }
    public int GetBloodCount()
    {
        return m_listBlood.Count;
    }
	
}
