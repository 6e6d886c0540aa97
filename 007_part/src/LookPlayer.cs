/*
 * Every frame, while a player exists, turns this object so its forward axis points away from the
 * player.
 */
using UnityEngine;

public class LookPlayer : MonoBehaviour
{
    void Update()
    {
        if (PlayerControl.Instance != null)
        {
            Vector3 dir = (PlayerControl.Instance.transform.position - this.transform.position).normalized;
            transform.forward = -dir;
        }
    }
}
