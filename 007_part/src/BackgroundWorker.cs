/*
 * Runs a callback once after a delay in seconds, using a coroutine on this component. The last
 * instance to Awake becomes Instance, and a null method just waits.
 */
using System.Collections;
using UnityEngine;

public class BackgroundWorker : MonoBehaviour
{
    public delegate void DelayRunMethod();
    public BackgroundWorker()
    {
    }

    private static BackgroundWorker instance = null;
    public static BackgroundWorker Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (instance != null)
        {
            instance = null;
        }
        instance = this;
    }

    public void Play(float delay,DelayRunMethod method)
    {
        this.StartCoroutine(IEPlay(delay, method));
    }

    IEnumerator IEPlay(float delay, DelayRunMethod method)
    {
        yield return new WaitForSeconds(delay);

        if (method != null)
            method();
        yield return null;
    }
}
