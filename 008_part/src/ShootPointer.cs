/*
 * Places a pointer inside its parent rect from a viewport point. It hides itself only once the
 * animation has finished and the finger has lifted, in either order.
 */
using UnityEngine;
using DG.Tweening;

public class ShootPointer : MonoBehaviour {
    private CallBack_Void m_callBack;
    private bool m_isAnimOver = false;
    private bool m_isFingerUp = false;

    private void Awake()
    {
        m_callBack += StopAndHide;
    }

    public void Play(Vector3 viewPort)
    {
        m_isFingerUp = false;
        Vector3 pos = Vector3.zero;
        // Viewport coordinates run from 0 to 1 and are centred here, so 0.5 maps to the parent's
        // centre and 1 to its right edge.
        pos.x = (viewPort.x - 0.5f) * this.transform.parent.GetComponent<RectTransform>().rect.width;
        pos.y = (viewPort.y - 0.5f) * this.transform.parent.GetComponent<RectTransform>().rect.height;
        this.transform.localPosition = pos;
    }

    public void AnimOver()
    {
        m_isAnimOver = true;
        if(m_callBack != null){
            m_callBack();
        }
    }

    public void FingerUp()
    {
        m_isFingerUp = true;
        if (m_callBack != null)
        {
            m_callBack();
        }
    }

    private void StopAndHide()
    {
        if (m_isFingerUp && m_isAnimOver)
        {
            m_isFingerUp = false;
            m_isAnimOver = false;
            this.gameObject.SetActive(false);
        }
    }
}
