/*
 * Restarts the target's default Animation clip when a collider tagged "Player" and named "Player"
 * enters this trigger, and on enable poses the target at the clip's first frame without playing
 * it.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    public GameObject target;

    bool isTriggerd = false;

    void OnTriggerEnter(Collider other)
    {
        if(isTriggerd)
            return;

        if (other.CompareTag("Player") && other.gameObject.name == "Player")
        {
            if (target != null && target.GetComponent<Animation>() != null)
            {
                // Rewinding the state to time 0 before Play makes the clip start from its
                // beginning even if it has played before.
                target.GetComponent<Animation>()[target.GetComponent<Animation>().clip.name].time = 0;
                target.GetComponent<Animation>().Play(target.GetComponent<Animation>().clip.name);
            }
        }
    }

    void OnEnable()
    {
        if (target != null && target.GetComponent<Animation>() != null)
        {
            LanbeRa.Logger.Info("resetAnimation!!!!!!!!!!!!!!!!!!!");
            target.GetComponent<Animation>()[target.GetComponent<Animation>().clip.name].time = 0;
            target.GetComponent<Animation>().Play(target.GetComponent<Animation>().clip.name);
            // Sample applies the rewound pose at once, and Stop then halts playback so the target
            // rests on frame zero.
            target.GetComponent<Animation>().Sample();
            target.GetComponent<Animation>().Stop();
        }
    }
}
