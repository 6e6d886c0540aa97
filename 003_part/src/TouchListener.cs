using UnityEngine;
using UnityEngine.EventSystems;

namespace UILib
{
    public delegate void OnSliderListener(bool toRight);

    /// <summary>
    /// Calls mOnSliderListener when a drag over this object ends far enough left or right of where
    /// it began.
    /// </summary>
    public class TouchListener : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public float m_minDistance = 50f;

        public OnSliderListener mOnSliderListener;

        private Vector2 m_beginPosition;

        public void OnBeginDrag(PointerEventData eventData)
        {
            m_beginPosition = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            float distance = eventData.position.x - m_beginPosition.x;
            if (Mathf.Abs(distance) >= m_minDistance && mOnSliderListener != null)
            {
                mOnSliderListener(distance > 0f);
            }
        }
    }
}
