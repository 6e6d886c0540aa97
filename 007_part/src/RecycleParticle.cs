/*
 * Pooled particle effect: on enable it restarts all child particle systems from scratch, and after
 * time seconds it reparents itself to the pool manager and despawns.
 */
using UnityEngine;

public class RecycleParticle : MonoBehaviour
{
	public float time;
    private float curTime;
    private bool isRecycle;

    void OnEnable()
    {
        curTime = 0;
        isRecycle = false;
        ParticleSystem[] psarr = base.gameObject.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < psarr.Length; i++)
        {
            if (psarr[i].isPlaying)
            {
                psarr[i].Stop();
                psarr[i].Clear();
            }
            psarr[i].Play();
        }
    }

    void Update()
    {
        curTime += Time.deltaTime;
        // isRecycle limits each activation to a single despawn call.
        if (curTime >= time && !isRecycle)
        {
            isRecycle = true;
            base.gameObject.transform.parent = LTPoolManager.Instance.transform;
            LTPoolManager.Instance.Despawn(gameObject, 0f);
        }
    }
}
