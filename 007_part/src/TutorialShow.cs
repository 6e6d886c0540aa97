/*
 * Trigger zone that fires one tutorial step each time it is enabled: the first collider to enter
 * either ends the tutorial, for gesture end, or shows this zone's gesture prompt.
 */
using UnityEngine;

public class TutorialShow : MonoBehaviour {

    public Gesture gesture = Gesture.left;

    [HideInInspector]
    public bool isTriggered;

    void OnEnable()
    {
        isTriggered = false;
    }

    void OnTriggerEnter(Collider other)
    {

        if (!isTriggered)
        {
            isTriggered = true;

            if (gesture == Gesture.end)
            {
                TutorialManager.instance.EndTutorial();
            }
            else {
                TutorialManager.instance.ShowTutorial(gesture, null);
            }
        }
    }
}
