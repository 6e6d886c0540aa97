/*
 * Moves this object to a target position and scale with iTween, then destroys it once the move
 * finishes.
 */
using System.Collections;
using UnityEngine;

public class UIFlyStar : MonoBehaviour
{
    private float delay;
    private Vector3 targetposition;
    private float movetime;
    private iTween.EaseType moveType;
    private Vector3 changescale;

    /// <summary>
    /// Must run before the object is enabled, because OnEnable reads these values to start the
    /// tweens.
    /// </summary>
    public  void SetParams(Vector3 postion, iTween.EaseType type, float time, float delay, Vector3 Scale)
    {
        targetposition = postion;
        moveType = type;
        movetime = time;
        this.delay = delay;
        changescale = Scale;
    }

    void OnEnable()
    {
            Hashtable t = new Hashtable();
            t.Add("easeType", moveType);
            t.Add("time", movetime);
            t.Add("delay", delay);
            t.Add("oncomplete", "AnimationEnd");
            t.Add("position", targetposition);
            iTween.MoveTo(this.gameObject, t);
            // Scaling gets no delay, so it starts before a delayed move.
            iTween.ScaleTo(this.gameObject, changescale, movetime);
        
    }

    void AnimationEnd()
    {
        GameObject.Destroy(this.gameObject);
    }
}
