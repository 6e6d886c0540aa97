/*
 * Snaps this object's local scale to zero or to 25 times unit size at once, with no tween.
 */
using UnityEngine;

public class MapRoleScaleController : MonoBehaviour {

    public void StartScaleTweenSmall()
    {
        this.gameObject.transform.localScale = Vector3.zero;
    }

    public void StartScaleTweenBig()
    {
        this.gameObject.transform.localScale = Vector3.one*25;
    }
}
