/*
 * A kill zone: when an object tagged Player enters, it dispatches a fall-death event. If a
 * PlayerControl exists, it also reports the death and passes itself, so the player can later read
 * GetResurrectPosition.
 */
using UnityEngine;

public class DeadTrigger : MonoBehaviour
{
    public Vector3 resurrectPosition;

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetDeathEvent(DeathType.掉落死亡));

            if (PlayerControl.Instance != null)
            {
                PlayerControl.Instance.OnDead(DeathType.掉落死亡);
                PlayerControl.Instance.SetResurrectDistance(this);
            }
        }
    }

    public Vector3 GetResurrectPosition()
    {
        // The offset is rotated into the trigger's frame (scale is ignored); an offset of (0, 0,
        // 2) on a trigger turned 90° about Y gives position + (2, 0, 0).
        return transform.rotation * resurrectPosition + transform.position;
    }
}
