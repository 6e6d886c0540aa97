/*
 * Moves the object diagonally each frame at separate horizontal and vertical speeds, bouncing
 * inside the box from m_leftBottom to m_rightTop.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 在一个矩形框中自动横向纵向开始移动, 撞到边框反弹
/// </summary>
public class AutoMoveInRectangle : MonoBehaviour
{
    public Vector3 m_leftBottom;
    public Vector3 m_rightTop;

    public float m_horizontalSpeed = 10;
    public float m_verticalSpeed = 10;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Each check below reads localPosition, clamps that coordinate to the edge, sets z to 0
        // and flips that axis's speed so the next frame moves away.
        transform.Translate(m_horizontalSpeed * Time.deltaTime, m_verticalSpeed * Time.deltaTime, 0);

        if (transform.localPosition.x >= m_rightTop.x)
        {
            // For example, with speed 10, x going from 99.5 to 100.3 against an edge of 100 is set
            // to 100 and the speed becomes -10.
            transform.localPosition = new Vector3(m_rightTop.x, transform.localPosition.y, 0);
            m_horizontalSpeed = -m_horizontalSpeed;
        }

        if (transform.localPosition.x <= m_leftBottom.x)
        {
            transform.localPosition = new Vector3(m_leftBottom.x, transform.localPosition.y, 0);
            m_horizontalSpeed = -m_horizontalSpeed;
        }

        if (transform.localPosition.y >= m_rightTop.y)
        {
            m_verticalSpeed = -m_verticalSpeed;
            transform.localPosition = new Vector3(transform.localPosition.x, m_rightTop.y, 0);
        }

        if (transform.localPosition.y <= m_leftBottom.y)
        {
            m_verticalSpeed = -m_verticalSpeed;
            transform.localPosition = new Vector3(transform.localPosition.x, m_leftBottom.y, 0);
        }
	}
}
