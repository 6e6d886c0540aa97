/*
 * Shows an integer value as a row of m_IImageCount background slots, with foreground images
 * filling them in proportion to the value. Each init records the start positions on the first
 * call, lays out the backgrounds, lays out the foregrounds, then fires onValueChange. Both lists
 * grow by cloning their first image, and extra images are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIProgress : MonoBehaviour {

    public int maxValue;
    public int minValue;
    public List<Image> m_listImageForeground;
    public List<Image> m_listImageBackground;
    public int m_IImageCount;
    public Vector3 m_vec3Interval;

    Vector3 m_vec3StartForeground;
    Vector3 m_vec3StartBackground;
    int m_IValue;
    public int value { get { return m_IValue; } }
    bool m_isFirstTime = true;

    public UnityEvent onValueChange;
    public int m_testInt;
    public void init(int value)
    {
        // Start positions are read only once. Later layouts move image 0 itself, so reading them
        // again would shift the whole row each call.
        initVec3();
        m_IValue = value;
        initBackground();
        initForeground();
        // Fires after every init, even when the value is unchanged.
        if (onValueChange != null) onValueChange.Invoke();
    }
    void initForeground()
    {
        // With min 0, max 100, 5 slots and value 55, imageCount is 2.75, which floors to 2 images
        // shown. A value below min gives a negative count and shows none. A value above max yields
        // more than m_IImageCount foreground images.
        float imageCount = (m_IValue - minValue) * 1f * m_IImageCount / (maxValue - minValue);
        // Centres the row on the start position. With 5 slots and an interval of (10,0,0), the
        // offset is (20,0,0), so the slots sit from start-20 to start+20.
        Vector3 offset = (m_IImageCount - 1f) * m_vec3Interval / 2;

        for (int i = 0;  i < Mathf.FloorToInt(imageCount); i++)
        {
            if (i >= m_listImageForeground.Count)
            {
                Image newImage = GameObject.Instantiate<Image>(m_listImageForeground[0]);
                m_listImageForeground.Add(newImage);
                newImage.transform.SetParent(m_listImageForeground[0].transform.parent);
                newImage.transform.localScale = m_listImageForeground[0].transform.localScale;
                newImage.transform.localRotation = m_listImageForeground[0].transform.localRotation;
            }
            m_listImageForeground[i].gameObject.SetActive(true);
            // Moved last among siblings so foregrounds draw over the backgrounds.
            m_listImageForeground[i].transform.SetAsLastSibling();
            m_listImageForeground[i].transform.localPosition = m_vec3StartForeground + i * m_vec3Interval - offset;
            
        }
        for (int i = Mathf.FloorToInt(imageCount);  i < m_listImageForeground.Count; i++)
        {
            m_listImageForeground[i].gameObject.SetActive(false);
        }

    }
    void initBackground()
    {
        Vector3 offset = (m_IImageCount - 1f) * m_vec3Interval / 2;
        for (int i = 0;  i < m_IImageCount; i++)
        {
            if (i >= m_listImageBackground.Count)
            {
                Image newImage = GameObject.Instantiate<Image>(m_listImageBackground[0]);
                m_listImageBackground.Add(newImage);
                newImage.transform.parent = m_listImageBackground[0].transform.parent;
                newImage.transform.localScale = m_listImageBackground[0].transform.localScale;
                newImage.transform.localRotation = m_listImageBackground[0].transform.localRotation;
            }
            m_listImageBackground[i].gameObject.SetActive(true);
            // Moved first among siblings so backgrounds draw behind.
            m_listImageBackground[i].transform.SetAsFirstSibling();
            m_listImageBackground[i].transform.localPosition = m_vec3StartBackground + i * m_vec3Interval - offset;
        }
        for (int i = m_IImageCount; i < m_listImageBackground.Count; i++)
        {
            m_listImageBackground[i].gameObject.SetActive(false);
        }

    }
    void initVec3()
    {
        if (m_isFirstTime)
        {
            m_isFirstTime = false;
            m_vec3StartForeground = m_listImageForeground[0].transform.localPosition;
            m_vec3StartBackground = m_listImageBackground[0].transform.localPosition;
        }
    }

    /// <summary>
    /// Editor context-menu entry that runs init with m_testInt.
    /// </summary>
    [ContextMenu("测试")]
    void test()
    {
        init(m_testInt);
    }
}
