/*
 * Lays out a horizontal row of indicator images centred on zero and marks one of them as filled.
 * init reuses the node list across calls, cloning the first node when more are needed and hiding
 * any left over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPositionPoint : MonoBehaviour
{
    public List<Image> m_listNode;

    public Sprite m_spriteNodesEmpty;
    public Sprite m_spriteNodesFill;

    public float m_nodeInterval = 50;

	/// <param name="index">the node to fill</param>
	/// <param name="count">node count</param>
	public void init(int index ,int count)
    {
        if (m_listNode.Count > 0)
        {
            // mid is the span from the first node to the last; halving it centres the row, e.g.
            // count 3 with interval 50 gives positions -50, 0 and 50.
            float mid = (count - 1) * m_nodeInterval;
            for (int i = 0; i < count; i++)
            {
                if (i >= m_listNode.Count)
                {
                    // Clones copy the first node and take its parent and scale, which is why the
                    // list must hold at least one node.
                    Image image = GameObject.Instantiate<Image>(m_listNode[0]);
                    m_listNode.Add(image);
                    image.transform.SetParent(m_listNode[0].transform.parent);
                    image.transform.localScale = m_listNode[0].transform.localScale;
                }
                m_listNode[i].gameObject.SetActive(true);
                m_listNode[i].transform.localPosition = new Vector3(i * m_nodeInterval - mid / 2, 0);
                // An index outside 0..count-1 leaves every node empty.
                m_listNode[i].SetSpriteCustom(i == index ? m_spriteNodesFill : m_spriteNodesEmpty);
            }

            // Hides nodes left over from an earlier, larger count.
            for (int i = count; i < m_listNode.Count; i++)
            {
                m_listNode[i].gameObject.SetActive(false);
            }
        }
    }
}
