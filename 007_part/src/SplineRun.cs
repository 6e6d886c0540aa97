using UnityEngine;

/// <summary>
/// The runner follows a road's spline instead of finding its way on the ground: it moves along
/// the curve at its speed, keeps to its lane beside the curve, and goes back to running when the
/// curve ends.
/// </summary>
public class SplineRun : CharacterState
{
    private CharacterControl playerCtrl;
    private Spline spline;
    private float distance;
    private float shift;

    /// <summary>
    /// The point of the curve the runner is beside, in the middle lane.
    /// </summary>
    [HideInInspector]
    public Vector3 splinePosition;

    public override void Init()
    {
        base.Init();
        playerCtrl = GetComponent<CharacterControl>();
    }

    public void Reset(Spline spline)
    {
        this.spline = spline;
        distance = spline.GetNearestDistance(Self.position);
        shift = character.trackId * playerCtrl.roadWidth;
        character.isFall = false;
        character.isBounce = false;
        splinePosition = spline.GetPosition(distance);
    }

    public override void Move()
    {
        UpdateSpeedMultiper(1);
        playerCtrl.speed = Mathf.Lerp(playerCtrl.speed, playerCtrl.currentSpeed, Time.deltaTime * character.DecSpeedDamp);
        distance += playerCtrl.speed * speedMultiplier * Time.deltaTime;
        splinePosition = spline.GetPosition(distance);
        Vector3 dir = spline.GetDirection(distance);
        shift = Mathf.MoveTowards(shift, character.trackId * playerCtrl.roadWidth, shiftSpeed * Time.deltaTime);
        Self.position = splinePosition + Vector3.Cross(Vector3.up, dir).normalized * shift;
        dir.y = 0;
        if (dir != Vector3.zero)
        {
            Self.rotation = Quaternion.LookRotation(dir);
        }

        if (distance >= spline.Length)
        {
            playerCtrl.ResetRunning();
        }
    }

    public override void HandleSwipe(SwipeDir swipeDir)
    {
        if (!canControl || !character.isCanControl)
        {
            return;
        }
        if (swipeDir == SwipeDir.Left)
        {
            playerCtrl.OnTurnLeft(character.trackId == -1);
            character.ChangeTrack(-1);
        }
        else if (swipeDir == SwipeDir.Right)
        {
            playerCtrl.OnTurnRight(character.trackId == 1);
            character.ChangeTrack(1);
        }
    }
}
