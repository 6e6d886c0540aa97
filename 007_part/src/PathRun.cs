/*
 * Moves the character along a spline as one character state: Move advances a timer, places the
 * transform on the Hermite curve at that time and faces a point slightly ahead. When the timer
 * passes the total time, the position is clamped to the curve's end and the character returns to
 * normal running unless isOut is set. Reset clears a pending fall and counts down an active jump
 * timer.
 */
using UnityEngine;

public class PathRun : CharacterState
{
    private CharacterControl playerCtrl;
    public Transform playerTransform;
    private SplineInterpolator spline;

    private int plebId;
    private float timeCurr;
    private float timeTotal;

    bool isOut = false;

    bool pathInit = false;

    public override void Init()
    {
        if (pathInit) return;
        base.Init();
        playerCtrl = GetComponent<CharacterControl>();
        character = playerCtrl.character;
        playerTransform = playerCtrl.transform;
        // The spline component is fetched from this object through HowinGameObjectUtil.
        spline = HowinGameObjectUtil.GetComponent<SplineInterpolator>(gameObject);
    }

    public void Reset()
    {
        Init();
        if (character.isFall)
        {
            character.isFall = false;
            // The fall flag is cleared before OnFall is called.
            playerCtrl.OnFall();
        }
        if (character.isJump && character.jumpTime > 0f)
        {
            // Counts jump time down by one frame and clamps at zero, so a jump with 0.01 left and
            // a 0.02 frame ends at 0.
            character.jumpTime -= Time.deltaTime;
            if (character.jumpTime < 0f)
                character.jumpTime = 0f;
        }
    }

    private void OnPathComplete()
    {
        if (isOut)
        {
            return;
        }
        else
        {
            playerCtrl.ResetRunning();
        }
    }

    public override void Move()
    {
        timeCurr += Time.deltaTime;
        if (timeCurr < timeTotal)
        {
            transform.position = spline.GetHermiteAtTime(timeCurr);
            // Looking at the point 0.02 seconds ahead keeps the character facing along the curve.
            transform.LookAt(spline.GetHermiteAtTime(timeCurr + 0.02f));
        }
        else
        {
            // Holds the character at the curve's end position for every frame after the path is
            // done.
            transform.position = spline.GetHermiteAtTime(timeTotal);
            OnPathComplete();
        }
    }
}
