/*
 * Draws a single-segment beam from the current gun's muzzle point to an end point that moves a
 * fixed distance per frame. In the Chase state the end point travels toward the target; once
 * within 1 unit it plays the destroy clip, attacks the target and switches to DisAppear. In
 * DisAppear the end point pulls back to the muzzle and the bullet destroys itself. If the target
 * dies during the chase, the beam skips the hit and starts pulling back at once.
 */
using UnityEngine;

//从枪口射向目标的闪电特效
public class LaserBullet : Bullet {

    private LineRenderer mRender;

    private Vector3 mSecondPos;

    private LaserState state = LaserState.None;

    public override void Awake()
    {
        base.Awake();
        // Point index 0 is the muzzle end of the line and index 1 is the moving end.
        mRender = gameObject.GetComponentInChildren<LineRenderer>();
    }

    public override void Initalize()
    {
        base.Initalize();
        mTransSelf.position = Vector3.zero;
        mTransSelf.localRotation = Quaternion.identity;
        state = LaserState.Chase;
        // The end point starts at the muzzle, so the beam begins with zero length and grows toward
        // the target.
        SetSecondPos(BulletCreateUtils.Instance.CurrentGunConfig.Point.position);
    }

    protected override void Logic()
    {
        base.Logic();

        // The start point is set again every frame so the beam stays attached to the gun while it
        // moves.
        mRender.SetPosition(0, BulletCreateUtils.Instance.CurrentGunConfig.Point.position);

        // This runs before the switch, so the beam starts pulling back in the same frame the
        // target is found dead.
        if (Target != null&&Target.CheckDead())
        {
            Target = null;
            state = LaserState.DisAppear;
        }

        switch (state)
        {
            case LaserState.DisAppear:
                ai_DisAppear();
                break;
            case LaserState.Chase:
                ai_Chase();
                break;
        }
    }

    private void ai_DisAppear() {

        Vector3 pos = BulletCreateUtils.Instance.CurrentGunConfig.Point.position;
        float dis = Vector3.Distance(pos, mSecondPos);
        // Dividing by the distance makes the Lerp step about moveSpeed times deltaTime units per
        // frame. For example, speed 50, frame time 0.02 and distance 10 give t = 0.1, which is a
        // 1-unit step. Lerp clamps t at 1, so a step longer than the remaining distance lands
        // exactly on the muzzle.
        Vector3 newPos = Vector3.Lerp(mSecondPos, pos, mConfig.moveSpeed * Time.deltaTime / dis);
        SetSecondPos(newPos);
        if (Vector3.Distance(newPos, pos) < 1)
        {
            state = LaserState.None;
            DestorySelf();
        }
    }

    private void ai_Chase()
    {
        TargetPos = GetTargetPos();
        float dis = Vector3.Distance(TargetPos, mSecondPos);
        Vector3 newPos = Vector3.Lerp(mSecondPos, TargetPos, mConfig.moveSpeed * Time.deltaTime / dis);
        SetSecondPos(newPos);
        if (Vector3.Distance(newPos, TargetPos) < 1)
        {
            state = LaserState.DisAppear;
            PlayDestoryClip();
            AttackObject(Target);
        }
    }

    private void SetSecondPos(Vector3 pos) {
        mSecondPos = pos;
        mRender.SetPosition(1, mSecondPos);
    }

    private enum LaserState{
        None,
        Chase,
        DisAppear,
    }

}
