/*
 * Spawns the particle prefab once per enable, at particleTr, as soon as the clip's normalized time
 * passes createTime.
 */
using UnityEngine;

public class OnAnimationEnd : MonoBehaviour
{

    public AnimationClip animClip;
    public GameObject particle;
    public float createTime = 0.6f;
    private Animation anim;
    public Transform particleTr;
    public bool isCreate;
    // Use this for initialization
    void OnEnable()
    {
        anim = GetComponent<Animation>();
        isCreate = false;
    }

    // Update is called once per frame
    void Update()
    {

        // The isCreate flag limits spawning to once until OnEnable resets it; with createTime 0.6
        // this fires past 60% of the clip.
        if (particle != null && isCreate == false &&
           anim[animClip.name].normalizedTime > createTime)
        {
            isCreate = true;
            Instantiate(particle, particleTr.position, particleTr.rotation);
        }
    }
}
