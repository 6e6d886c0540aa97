/*
 * Plays an obstacle flying back into the camera: StartCollide sends it toward a random collide
 * point on the camera rig, Update moves it there and then holds it on that point while a fall clip
 * plays. The parent ObstacleComponent is paused at the start and flagged for recycling once the
 * fall animation ends. OnEnable restores the collider, local position and flags, so StartCollide
 * must follow an enable.
 */
using UnityEngine;

public class OnCollideCamera : MonoBehaviour
{
    public AnimationClip rollClip;
    public AnimationClip fallClip;

    private Animation anim;
    private float distance;

    private bool showEffect;
    private bool isFall;
    private Transform target;

    private float curTime;
    private float totalTime;
    public float speed = 20;
    private Vector3 initPos;

    private ObstacleComponent obstacle;

    void OnEnable()
    {
        if (GetComponent<Collider>() != null && GetComponent<Collider>().enabled == false)
        {
            GetComponent<Collider>().enabled = true;
        }
        anim = GetComponentInChildren<Animation>();
        showEffect = false;
        isFall = false;
        transform.localPosition = Vector3.zero;
        // The parent must carry an ObstacleComponent; StartCollide and Update write its pause and
        // recycle flags.
        obstacle = transform.parent.GetComponent<ObstacleComponent>();
    }

    public void StartCollide()
    {
        anim.Play(rollClip.name);
        showEffect = true;
        Transform[] trans = CameraFollow.Instance.collidePoints;
        // One point is chosen at random from the camera's collide points.
        target = trans[Random.Range(0, trans.Length)];
        if (GetComponent<Collider>() != null && GetComponent<Collider>().enabled == true)
        {
            // Disabling the collider stops further hits while the obstacle is in flight.
            GetComponent<Collider>().enabled = false;
        }
        obstacle.isPause = true;
        // Computed before initPos is stored, from the current gap to the chosen point.
        totalTime = GetMoveTotalTime();
        initPos = transform.position;
        curTime = 0;
        // Turns the parent to face against the player's heading, so moving along forward carries
        // it back toward the camera.
        transform.parent.forward = -PlayerControl.Instance.trans.forward;
    }

    void Update()
    {
        if (showEffect)
        {
            if (isFall == false)
            {
                if (curTime < totalTime)
                {
                    // Advances the clock but clamps it at totalTime.
                    curTime = (curTime + Time.deltaTime) < totalTime ? (curTime + Time.deltaTime) : totalTime;
                }
                // Moves forward at speed while taking away the fraction curTime/totalTime of the
                // current right and up offsets from the target, so the sideways and vertical gap
                // closes as the time runs out.
                transform.position = initPos +
                    transform.forward * curTime * speed -
                    transform.right * GetRightDistance() * curTime / totalTime -
                    transform.up * GetUpDistance() * curTime / totalTime;
                // Once the target point is no longer behind the obstacle along the player's
                // heading, it snaps there and starts falling.
                if (CheckCollideScreen(target.position))
                {
                    isFall = true;
                    anim.Play(fallClip.name);
                    transform.position = target.position;
                }
            }
            else
            {
                // Stays pinned to the moving camera point until the fall animation stops, then
                // asks for recycling.
                transform.position = target.position;
                if (!anim.isPlaying)
                {
                    showEffect = false;
                    obstacle.isRecycle = true;
                }
            }
        }
    }

    private float GetMoveTotalTime()
    {
        // Forward gap along the player's heading, divided by the closing speed: a gap of 30 with
        // player speed 10 and speed 20 gives 1 second.
        float distance = Vector3.Dot(PlayerControl.Instance.trans.forward, transform.position - target.position);
        return distance / (PlayerControl.Instance.currentSpeed + speed);
    }

    private float GetRightDistance()
    {
        return Vector3.Dot(transform.right, transform.position - target.position);
    }

    private float GetUpDistance()
    {
        return Vector3.Dot(transform.up, transform.position - target.position);
    }

    private bool CheckCollideScreen(Vector3 position)
    {
        Transform playerTrans = GameControl.instance.playerControl.trans;

        float distance = Vector3.Dot(playerTrans.forward, transform.position - position);
        // Zero or below means the obstacle has reached or passed the target along the player's
        // forward axis.
        return distance <= 0;
    }
}
