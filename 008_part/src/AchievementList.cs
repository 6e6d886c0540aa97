/*
 * Scrolls a panel vertically by drag with eased motion and spring-back limits. OnDrag moves
 * targetPos by each drag delta. Each frame, Update moves the transform 10% of the way toward
 * targetPos, then calls OnPress(false) to pull targetPos back inside the allowed range. Nothing
 * moves until generalCollider stores the content height and sets isRegisterHeight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AchievementList : MonoBehaviour
{
    public Transform _trans;
    public Vector3 targetPos = new Vector3(0, 0, 0);

    /// <summary>
    /// Content height. It is replaced by the height passed to generalCollider and sets the upper
    /// scroll limit together with panelHeight.
    /// </summary>
    private float maxHeight = 800f;
    private float panelHeight = 680f;

    private bool isRegisterHeight = false;
    private bool isFixed = false;
    private void Awake()
    {
        if (this._trans == null)
        {
            this._trans = this.transform;
        }
    }

    public IEnumerator generalCollider(float height)
    {
        if (this._trans == null)
        {
            this._trans = this.transform;
        }
        this.maxHeight = height;
        this.isRegisterHeight = true;
        BoxCollider bc = this._trans.gameObject.GetComponent<BoxCollider>();
        if (this.GetComponent<Collider>() == null)
        {
            bc = this._trans.gameObject.AddComponent<BoxCollider>();
        }
        yield return null;
    }

    private void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            if (_trans.localPosition.y < 0)
            {
                targetPos.y = 0;
            }
            else if (_trans.localPosition.y > maxHeight - panelHeight - 180)
            {
                // Content shorter than the panel would give a negative limit, so the list is
                // pinned at 0 instead.
                if (maxHeight < panelHeight)
                {
                    targetPos.y = 0;
                }
                else
                {
                    targetPos.y = maxHeight - panelHeight - 180;
                }
            }
        }
    }

    private void Update()
    {
        // isRegisterHeight starts false and is set by generalCollider, so this block does nothing until
        // the content height is known.
        if (isRegisterHeight)
        {
            // Moves 10% of the remaining gap each frame. A gap of 100 closes by 10, then 9, then
            // 8.1, and never quite reaches zero.
            _trans.localPosition += (targetPos - _trans.localPosition) * 0.1f;
            OnPress(false);
        }
    }

    private void OnDrag(Vector2 delta)
    {
        Vector3 target=targetPos;
        target.y +=(delta.y);
        targetPos = target;
    }
}
