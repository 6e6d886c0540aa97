/*
 * Moves a picked-up coin along a short arc beside the runner, then pulls it into the player;
 * ShowCoinEffect starts it, Logic advances it each frame and returns whether it is running, and
 * SetCoinFlyEffect must supply the transform and spawn first.
 */
using System;
using Roadster;
using UnityEngine;

[Serializable]
public class CoinFlyEffect
{
    public float shiftOffset = 5;
    public float distanceOffset = -5;
    public float heightOffset = 10;
    public float time = 0.5f;

    private float startSpeed;
    private float gravity;

    private float curTime;
    private bool showEffect;

    private Vector3 startPosition;
    private float shift;

    private float startTime;

    private Transform tr;
    private PickupSpawn pickupSpawn;


    public void SetCoinFlyEffect(Transform transform, PickupSpawn spawn)
    {
        tr = transform;
        pickupSpawn = spawn;
    }

    public void Reset()
    {
        showEffect = false;
    }

    public bool Logic()
    {
        if (showEffect)
        {
            if (curTime < time)
            {
                curTime += Time.deltaTime;
                Transform chatacterTr = PlayerControl.Instance.trans;
                // The offset uses the runner's current axes, so the arc turns with the runner as
                // it moves.
                Vector3 vector3 = chatacterTr.right*MoveShift() + chatacterTr.up*MoveHeight() -
                                  chatacterTr.forward*MoveDistance();
                tr.position = startPosition + vector3;
            }
            else
            {
                startTime += Time.deltaTime;
                // startTime grows each frame and acts as the Lerp factor, so after about one
                // second the coin sits on the target, one unit up from the runner.
                tr.position = Vector3.Lerp(tr.position, PlayerControl.Instance.trans.position + PlayerControl.Instance.trans.up, startTime);
                float dis = Vector3.Distance(tr.position, PlayerControl.Instance.trans.position + PlayerControl.Instance.trans.up);
                if (dis < 1)
                {
                    // Contact is reported once the coin is within 1 unit, and it is reported again
                    // on each frame that stays within range.
                    pickupSpawn.OnContackPlayer();
                }
            }
            return true;
        }
        else
            return false;
    }

    private float MoveShift()
    {
        return shift*curTime/time;
    }

    private float MoveHeight()
    {
        return startSpeed*curTime + gravity*Mathf.Pow(curTime, 2)/2;
    }

    private float MoveDistance()
    {
        // A negative distanceOffset is subtracted from forward, so with -5 the coin moves 5 units
        // ahead by the end of the arc.
        return distanceOffset*curTime/time;
    }

    public void ShowCoinEffect(Vector3 position)
    {
        showEffect = true;
        curTime = 0;
        startTime = 0;
        startPosition = position;
        // The sideways drift is random in [-shiftOffset, shiftOffset] and grows linearly with
        // curTime.
        shift = UnityEngine.Random.Range(-shiftOffset, shiftOffset);
        GetHeightValue();
    }

    private void GetHeightValue()
    {
        // These values make the height peak at heightOffset at half the time and return to 0 at
        // the end. With h=10 and t=0.5, startSpeed=80 and gravity=-640; at 0.25 the height is
        // 20-20*0.5=10, and at 0.5 it is 40-40=0.
        startSpeed = 4*heightOffset/time;
        gravity = -2*startSpeed/time;
    }

    public bool ShowEffect()
    {
        return showEffect;
    }

}
