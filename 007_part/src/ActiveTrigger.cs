/*
 * Notifies the parent's ObstacleComponent on player contact, firing once until the object is
 * enabled again.
 */
using UnityEngine;

public class ActiveTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider collider)
    {
        if(collider.CompareTag("Player"))
        {
            // Disabling the collider first blocks repeat calls while the player stays inside.
            GetComponent<Collider>().enabled = false;
            transform.parent.GetComponent<ObstacleComponent>().ActiveTriggerResult();
        }
    }

    void OnEnable()
    {
        GetComponent<Collider>().enabled = true;
    }
}
