/*
 * Lays out a string as a row of images, one per character. Each sprite name comes from formatting
 * m_stringName with that character. The list of images grows by cloning the first image, and
 * unused images are hidden. The row is then positioned left to right around the anchor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class UINumber : MonoBehaviour {
    public List<Image> m_listSprite;
    public Vector2 m_anchor;
    public string m_stringName;
    void initAnichor()
    {
        // Anchor components are clamped to 0..1, where 0 places the row's left or bottom edge at
        // the origin.
        float x = Mathf.Clamp01(m_anchor.x);
        float y = Mathf.Clamp01(m_anchor.y);
        m_anchor.Set(x,y);
    }

    public void init(string number)
    {
        initAnichor();
        float width = 0;
        float height = 0;
        for (int i = 0; i < number.Length; i++)
        {
            if (i >= m_listSprite.Count)
            {
                // The first image in m_listSprite serves as the template, so the list needs at
                // least one entry.
                Image newImage = GameObject.Instantiate<Image>(m_listSprite[0]);
                newImage.transform.SetParent(m_listSprite[0].transform.parent);
                newImage.transform.localScale = Vector3.one;
                m_listSprite.Add(newImage);
            }
            m_listSprite[i].gameObject.SetActive(true);
            m_listSprite[i].SetSprite(string.Format(m_stringName, number[i]));
            m_listSprite[i].SetNativeSize();
            width += m_listSprite[i].preferredWidth;
            height = Mathf.Max(m_listSprite[i].preferredHeight, height);

        }
        for (int i = number.Length; i < m_listSprite.Count; i++)
        {
            m_listSprite[i].gameObject.SetActive(false);
        }
        // With widths 20 and 30 and anchor.x 0.5, the total width is 50 and offset_x starts at
        // -25. The first centre is -15, the next image starts at -5 and its centre is 10, so the
        // row spans -25 to 25. With anchor.y 0.5, offset_y is 0.
        float offset_x = -width * m_anchor.x;
        float offset_y = height / 2 - height * m_anchor.y;
        for (int i = 0; i < number.Length; i++)
        {
            m_listSprite[i].transform.localPosition = new Vector3(offset_x + m_listSprite[i].preferredWidth / 2, offset_y);
            offset_x = m_listSprite[i].transform.localPosition.x + m_listSprite[i].preferredWidth / 2;
        }
    }
}
