/*
 * Drives a runner along the nodes of the current Ground every frame, as a CharacterState. Move
 * runs in a fixed order: UpdateSpeed, then UpdateFlyHeight, then MoveForward, which moves the
 * CharacterController along the track, then CheckTrack, which computes the sideways lane shift.
 * Because CheckTrack runs last, the shiftDir it computes is applied on the next frame. For
 * PlayerControl, Move also records the previous and current track positions so that
 * MoveDeltaDistance can lazily measure the distance covered along the track. UpdateLate applies
 * gravity, reports falls and landings, and ends bounces, while swipe input maps to jump, roll and
 * lane changes.
 */
using System;
using UnityEngine;

public class Running : CharacterState
{
    [HideInInspector]
    public CharacterControl playerCtrl;

    /// <summary>
    /// Rate multiplied by Time.deltaTime for the rotation Lerp toward the blended track direction
    /// in MoveForward.
    /// </summary>
    public float rotSpeed = 10f;
    /// <summary>
    /// Last non-zero track direction, normalized; it keeps its old value on frames where the track
    /// reports a zero direction.
    /// </summary>
    public Vector3 groundMoveDirection;

    /// <summary>
    /// Filled by character.GetMoveDirection, or by GetGroundPointNormal/Reverse when isSelfGround
    /// is set.
    /// </summary>
    [DortanorInspectorHide]
    public TrackInfo groundTrackInfo = new TrackInfo(); //到平台整轨道的表现数据
    public TrackInfo curTrackInfo = new TrackInfo();    //起点到玩家实际位置的轨道表现数据

    /// <summary>
    /// Stays null until the first player Move, and GetDeltaDistance returns 0 while it is null.
    /// </summary>
    private TrackInfo preTrackInfo;  //上次计算时的轨道信息
    private Ground preGround;
    private Ground curGround;

    /// <summary>
    /// Cache for MoveDeltaDistance; Move resets it to the sentinel every frame.
    /// </summary>
    private float moveDeltaDistance;

    /// <summary>
    /// Per-frame vertical correction written by UpdateFlyHeight; it is zero unless flying.
    /// </summary>
    private Vector3 verticleDir;
    /// <summary>
    /// Per-frame sideways displacement from CheckTrack, with Time.deltaTime already folded in.
    /// MoveForward and Bounce add it as is.
    /// </summary>
    private Vector3 shiftDir;
    private Vector3 moveDir;
    private Vector3 moveDiff;
    private Quaternion targetRot;

    /// <summary>
    /// Vertical velocity. Jump sets it, Roll lowers it, UpdateLate subtracts gravity while
    /// airborne, and it is zeroed on ground unless a jump is in progress.
    /// </summary>
    private float speedY;

    private bool showSpeedEffect = false;
    private float bounceSpeed;
    private float bounceGravity;
    private Vector3 bounceTarget;
    private int groundLayer;

    /// <summary>
    /// Cached in Init; it scales the squared distance to the lane into the shiftCurve input.
    /// </summary>
    private float sqrRoadWidth;

    public Ground selfGround;
    private Vector3 shiftPoint;
    private Vector3 middlePoint;

    /// <summary>
    /// Sentinel value; the getter treats anything below -9998 as "not computed this frame".
    /// </summary>
    static float DefalutDeltaDistance = -9999;
    public float MoveDeltaDistance
    {
        get
        {
            // Computed at most once per frame: Move resets the cache, and the first read after
            // that recalculates it from preTrackInfo/curTrackInfo.
            if (moveDeltaDistance < DefalutDeltaDistance + 1)
            {
                moveDeltaDistance = GetDeltaDistance();
            }

            return moveDeltaDistance;
        }
    }

    [DortanorInspectorLabel("是否自己检测道路")]
    public bool isSelfGround = false;
    /// <summary>
    /// Set false when the ground ray misses, when no Ground is found within 8 levels of the hit's
    /// hierarchy, or when the track ends with no neighbouring ground; MoveForward then skips the
    /// whole frame.
    /// </summary>
    private bool isFindGround = true;
    public bool isDrawNPCFindRoad = false;

    /// <summary>
    /// Must run before Move, because playerCtrl, the raycast layer mask and sqrRoadWidth are all
    /// cached here.
    /// </summary>
    public override void Init()
    {
        base.Init();

        playerCtrl = GetComponent<CharacterControl>();
        Self = transform;

        // A single mask covering both ground and obstacle layers is shared by every raycast in
        // this class.
        groundLayer = 1 << LayerManager.Instance.GroundLayer | 1 << LayerManager.Instance.ObstacleLayer;

        // roadWidth is read once here, so later changes to it do not affect the shift curve input.
        sqrRoadWidth = playerCtrl.roadWidth * playerCtrl.roadWidth;
    }

    /// <summary>
    /// 复位，用于强制还原所有异常表现
    /// </summary>
    public void Reset()
    {
        // Clears vertical velocity and re-samples the track at the current position, so the next
        // frame starts from fresh track data.
        speedY = 0;
        groundTrackInfo = character.GetMoveDirection(Self.position);
    }

    #region move

    public override void Move()
    {
        //update acc
        UpdateSpeed();
        UpdateSpeedMultiper(1);

        UpdateFlyHeight();

        MoveForward();

        // Invalidates the cached distance so it is recomputed against this frame's track
        // positions.
        moveDeltaDistance = DefalutDeltaDistance;

        if (playerCtrl is PlayerControl)
        {
            if (curTrackInfo != null)
            {
                // Fields are copied rather than the reference kept, because curTrackInfo is
                // overwritten in place below.
                if (preTrackInfo == null)
                    preTrackInfo = new TrackInfo();
                preTrackInfo.id = curTrackInfo.id;
                preTrackInfo.percent = curTrackInfo.percent;
                preGround = curGround;
            }

            // The current track sample and ground are stored after moving, so the pair brackets
            // this frame's motion.
            TrackInfo a = character.GetMoveDirection(Self.position);
            curGround = GroundManager.instance.curGround;
            curTrackInfo.id = a.id;
            curTrackInfo.percent = a.percent;
        }

        // Runs after MoveForward, so the shiftDir computed here is only applied on the following
        // frame.
        if (character.isCanShift)
            CheckTrack();
    }

    /// <summary>
    /// Returns with info untouched when there is no current ground. deltaDistance is the distance
    /// into segment curTrackInfo.id: for a 4 m segment at percent 0.25 it is 1 m.
    /// </summary>
    public override void UpdateTrackInfo(ref EnemyTrackInfo info)
    {
        Ground ground = GroundManager.instance.curGround;
        if (ground == null) return;
        info.trackPoint.curIndex = curTrackInfo.id;
        info.trackPoint.deltaDistance = GetGroundDistance(ground.trackNode, curTrackInfo.id) * curTrackInfo.percent;
        info.curGround = ground;
        info.curGroundNodes = ground.trackNode;

        TrackInfoUtils.UpdateInformation(info);
    }

    float GetDeltaDistance()
    {
        // No previous sample exists before the first player Move.
        if (preTrackInfo == null) return 0;

        float distance = 0;
        Transform[] track;

        // A drop in segment index or a change of ground means a boundary was crossed. The left
        // ground is taken to be curGround.preGround, so at most one crossing per frame is counted.
        if (preTrackInfo.id > curTrackInfo.id || (preGround != null && preGround != curGround))
        {
            track = GroundManager.instance.curGround.preGround.trackNode;
            distance += GetGroundDistance(track, preTrackInfo.id) * (1 - preTrackInfo.percent);
            // Adds the remaining whole segments of the old track; the last segment index is
            // Length-2.
            for (int i = preTrackInfo.id + 1; i < track.Length - 1; i++)
            {
                distance += GetGroundDistance(track, i);
            }

            track = GroundManager.instance.curGround.trackNode;
            distance += GetGroundDistance(track, curTrackInfo.id) * curTrackInfo.percent;
            for (int i = 0; i <= curTrackInfo.id - 1; i++)
            {
                distance += GetGroundDistance(track, i);
            }
        }
        else if (preTrackInfo.id == curTrackInfo.id)
        {
            track = GroundManager.instance.curGround.trackNode;
            // Same segment: if the segment is 10 m long and percent goes from 0.2 to 0.5, the
            // distance is 3 m.
            distance += GetGroundDistance(track, curTrackInfo.id) * (curTrackInfo.percent - preTrackInfo.percent);
        }
        else
        {
            track = GroundManager.instance.curGround.trackNode;
            // Forward within one ground: pre id 2 at 0.6 and cur id 4 at 0.3 give 0.4·len2 + len3
            // + 0.3·len4.
            distance += GetGroundDistance(track, preTrackInfo.id) * (1 - preTrackInfo.percent);
            distance += GetGroundDistance(track, curTrackInfo.id) * curTrackInfo.percent;
            for (int i = preTrackInfo.id + 1; i <= curTrackInfo.id - 1; i++)
            {
                distance += GetGroundDistance(track, i);
            }
        }

        return distance;
    }

    /// <summary>
    /// Segment id spans node id to node id+1, so id must lie in 0..Length-2.
    /// </summary>
    public float GetGroundDistance(Transform[] trackNode, int id)
    {
        return Vector3.Distance(trackNode[id + 1].position, trackNode[id].position);
    }
    #region updateSpeed
    /// <summary>
    /// Branch priority is acceleration (when not bouncing), then bounce, then fly, then normal.
    /// Each Lerp with deltaTime·damp moves a fixed fraction toward the target: speed 10, target 20,
    /// damp 5, dt 0.02 gives 11.
    /// </summary>
    private void UpdateSpeed()
    {
        if (character.isAcc && !character.isBounce)
        {
            //加速到最高速后保持一段时间，然后减速到恢复状态
            character.acceleratorTime += Time.deltaTime;
            if (character.acceleratorTime > character.MaxAccTime)
            {
                // Acceleration ends once the timer passes MaxAccTime, but the speed is still
                // lerped this frame using isAccUp.
                character.acceleratorTime = 0;
                character.isAcc = false;
                if (recorder != null)
                    recorder.RestoreCameraParam();
            }

            if (character.isAccUp)
            {
                playerCtrl.speed = Mathf.Lerp(playerCtrl.speed, character.MaxSpeed, Time.deltaTime * character.AccSpeedDamp);
            }
            else
            {
                playerCtrl.speed = Mathf.Lerp(playerCtrl.speed, character.MinSpeed, Time.deltaTime * character.AccSpeedDamp);
            }
        }
        else if (character.isBounce)
        {
            // A bounce holds a constant horizontal speed rather than easing toward it.
            playerCtrl.speed = bounceSpeed;
        }
        else if (character.isFly)
        {
            playerCtrl.speed = Mathf.Lerp(playerCtrl.speed, character.flySpeed, Time.deltaTime * 5);
        }
        else
        {
            // The effect flag is cleared once speed is within 1 above currentSpeed, or at any
            // point below it.
            if (showSpeedEffect && playerCtrl.speed - playerCtrl.currentSpeed < 1)
            {
                showSpeedEffect = false;
            }

            playerCtrl.speed = Mathf.Lerp(playerCtrl.speed, playerCtrl.currentSpeed, Time.deltaTime * character.DecSpeedDamp);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// Swipes are ignored during balance shifting or while either control flag is off. Left and
    /// right call SetTurnInput even when the turn itself is refused by the raycast.
    /// </summary>
    public override void HandleSwipe(SwipeDir swipeDir)
    {
        if (playerCtrl.isBalanceShift)
            return;
        if (!canControl)
            return;

        if (!character.isCanControl)
            return;

        switch (swipeDir)
        {
            case SwipeDir.Up:
                Jump();
                break;
            case SwipeDir.Down:
                Roll();
                break;
            case SwipeDir.Left:
                TurnLeft();
                character.SetTurnInput(TurnDir.Left);
                break;
            case SwipeDir.Right:
                TurnRight();
                character.SetTurnInput(TurnDir.Right);
                break;
        }
    }

    public override Vector3 GetMoveDirect()
    {
        return groundTrackInfo.direct;
    }

    #region MoveForward
    public void MoveForward()
    {
        // Cleared first, so it is only non-null on frames where self ground detection found a
        // Ground.
        selfGround = null;

        if (character.isBounce)
        {
            Bounce();
        }
        else if (character.isShot)
        {
          // Shot mode flies straight at bounceTarget at bounceSpeed, with no gravity and no lane
          // shift.
          moveDir = (bounceTarget - Self.position).normalized * bounceSpeed;

          characterController.Move(moveDir * Time.deltaTime);
        }
        else
        {
            if (isSelfGround)
            {
                GetMoveDirection();
                if (!isFindGround)
                {
                    // Returns before the rotation step, so the character neither moves nor turns
                    // while no ground is found.
                    return;
                }
            }
            else
            {
                groundTrackInfo = character.GetMoveDirection(Self.position);
            }

            // A zero track direction keeps the previous heading instead of producing a zero move
            // vector.
            if (groundTrackInfo.direct != Vector3.zero)
            {
                groundMoveDirection = groundTrackInfo.direct.normalized;
            }
            moveDir = groundMoveDirection * playerCtrl.speed * CharacterState.speedMultiplier;

            var pos1 = Self.TransformPoint(groundTrackInfo.end);
            var pos2 = Self.TransformPoint(groundTrackInfo.start);

            // Vector3.Angle is 0..180, so the test holds only for angles below 40°. Vertical speed
            // is skipped when the move vector already points within 40° of straight up, and added
            // for flat or downhill motion.
            var angle = Vector3.Angle(Vector3.up, moveDir);
            if (angle - 90 < -50 && angle - 90 > -170)
            {
            }
            else
            {
                moveDir.y += speedY;
            }

            if (playerCtrl.isBalanceShift)
            {
                var dir = groundMoveDirection;
                var posSelf = Self.position;
                var posTrack = groundTrackInfo.start;
                // Projects the position onto the track line: with direction (0,0,1), track start
                // at the origin and position (2,0,5), the result is (0,0,5).
                middlePoint = posTrack + dir * Vector3.Dot(posSelf - posTrack, dir);
                characterController.Move(moveDir * Time.deltaTime + verticleDir);
                // Balance shift is applied separately, at deltaTime·3, and only toward a side
                // whose sideways ray is clear.
                if (curBalanceX < 0 && canBalanceLeft() || curBalanceX > 0 && canBalanceRight())
                {
                    characterController.Move(shiftDir * Time.deltaTime * 3);
                }
            }
            else
            {
                // shiftDir and verticleDir are added unscaled because each is already a per-frame
                // displacement.
                characterController.Move(moveDir * Time.deltaTime + shiftDir + verticleDir);
            }
        }

        if (character.isBounce)
        {
            // During a bounce the character faces the flat bounce direction at a fixed rate of 3.
            targetRot = Quaternion.LookRotation(bounceDiretion);
            Self.rotation = Quaternion.Lerp(Self.rotation, targetRot, Time.deltaTime * 3f);
        }
        else
        {
            if (groundTrackInfo.direct != Vector3.zero)
            {
                targetRot = Quaternion.LookRotation(groundTrackInfo.direct);
            }
            var percent = groundTrackInfo.percent;
            // Blending from the current to the next segment direction by percent starts the turn
            // before the corner. Zeroing y keeps the character upright on slopes.
            Vector3 rotDir = Vector3.Lerp(groundTrackInfo.direct, groundTrackInfo.nextDirect, percent);
            rotDir.y = 0;
            Self.rotation = Quaternion.Lerp(Self.rotation, Quaternion.LookRotation(rotDir), Time.deltaTime * rotSpeed);
        }
    }

    /// <summary>
    /// Casts 16 units down from 2 units above the character, so ground up to 2 units above the feet
    /// is still hit. It then searches the hit transform and its ancestors for a Ground.
    /// </summary>
    private void GetMoveDirection()
    {
        isFindGround = true;
        Vector3 transPos = Self.position;
        if (isDrawNPCFindRoad && Application.platform == RuntimePlatform.WindowsEditor)
        {
            LanbeRa.Logger.DrawLine(transPos + Vector3.up * 2, transPos + Vector3.down * 16, Color.blue);
        }
        RaycastHit hit;
        if (Physics.Raycast(transPos + Vector3.up * 2, Vector3.down, out hit, 16, groundLayer))
        {
            Ground ground = null;
            var trans = hit.transform;
            if (isDrawNPCFindRoad)
            {
                DortanorLog.Log("NPC检测的对象", trans);
            }
            // At most 8 transforms are checked: the hit object and up to 7 parents.
            for (int i = 0; i < 8; i++)
            {
                ground = trans.GetComponent<Ground>();
                if (ground != null)
                {
                    break;
                }
                else
                {
                    trans = trans.parent;
                    if (trans == null)
                    {
                        break;
                    }
                }
            }
            if(ground == null)
            {
                isFindGround = false;
                DortanorLog.Error(name, "出错，未找到地面！");
            }
            else
            {
                selfGround = ground;
                GetGroundPoint(ground);
            }
        }
        else
        {
            isFindGround = false;
            DortanorLog.Log(name, "踏空了！");
        }
    }

    /// <summary>
    /// Selects whether the node scan runs toward higher or lower node indices.
    /// </summary>
    PlebRunState runState = PlebRunState.Normal;
    public void SetRunState(PlebRunState runStateVal)
    {
        runState = runStateVal;
    }

    /// <summary>
    /// These persist between calls, but the first two scanned nodes always overwrite them, so for
    /// tracks of two or more nodes each scan starts fresh.
    /// </summary>
    float groundPoint1Dis;
    float groundPoint2Dis;
    int groundPoint1Ind = -1;
    int groundPoint2Ind = -1;
    void GetGroundPoint(Ground ground)
    {
        switch (runState)
        {
            case PlebRunState.Normal:
                GetGroundPointNormal(ground);
                break;
            case PlebRunState.Reverse:
                GetGroundPointReverse(ground);
                break;
        }
    }

    /// <summary>
    /// The first two nodes seed the pair. The pair then slides forward one node at a time only
    /// while the next node is closer than either current node. For distances [9,5,2,4,8]: the seed
    /// is (0,1), then it moves to (1,2) and to (2,3), and node 4 stops it, so the character lies on
    /// segment 2→3.
    /// </summary>
    void GetGroundPointNormal(Ground ground)
    {
        // find two nearest point
        var trackNode = ground.trackNode;
        var pos = Self.position;
        // Every node is a candidate, so groundPoint2Ind can reach the last node; the next-node
        // read below is guarded by the index check.
        for (int i = 0; i < trackNode.Length; i++)
        {
            var dis = Vector3.Distance(pos, trackNode[i].transform.position);
            if (i < 2 || (dis < groundPoint2Dis || dis < groundPoint1Dis) && i == groundPoint2Ind + 1)
            {
                groundPoint1Ind = groundPoint2Ind;
                groundPoint1Dis = groundPoint2Dis;
                groundPoint2Ind = i;
                groundPoint2Dis = dis;
            }
        }
        // id is the start node. percent comes from PointToLine between start and end, clamped to
        // 0..1.
        groundTrackInfo.id = groundPoint1Ind;
        groundTrackInfo.start = trackNode[groundPoint1Ind].position;
        groundTrackInfo.end = trackNode[groundPoint2Ind].position;
        groundTrackInfo.percent = Mathf.Clamp(DortanorMathUtil.PointToLine(groundTrackInfo.start, groundTrackInfo.end, pos), 0, 1);
        groundTrackInfo.direct = (groundTrackInfo.end - groundTrackInfo.start).normalized;
        // nextDirect is the following segment's direction. At the last node it comes from the next
        // ground's first segment; without a next ground, movement stops for this frame.
        if (groundPoint2Ind < trackNode.Length - 1)
        {
            groundTrackInfo.nextDirect = (trackNode[groundPoint2Ind + 1].position - groundTrackInfo.end).normalized;
        }
        else
        {
            if (ground.nextGround != null)
            {
                groundTrackInfo.nextDirect = (ground.nextGround.trackNode[1].position - ground.nextGround.trackNode[0].position).normalized;
            }
            else
            {
                isFindGround = false;
            }
        }
    }

    /// <summary>
    /// Mirror of the normal scan: the last two nodes seed the pair, and it slides toward lower
    /// indices. The start node, and so id, is therefore the higher index of the segment.
    /// </summary>
    void GetGroundPointReverse(Ground ground)
    {
        // find two nearest point
        var trackNode = ground.trackNode;
        var pos = Self.position;
        for (int i = trackNode.Length - 1; i >= 0; i--)
        {
            var dis = Vector3.Distance(pos, trackNode[i].transform.position);
            if (i > trackNode.Length - 3 || (dis < groundPoint2Dis || dis < groundPoint1Dis) && i == groundPoint2Ind - 1)
            {
                groundPoint1Ind = groundPoint2Ind;
                groundPoint1Dis = groundPoint2Dis;
                groundPoint2Ind = i;
                groundPoint2Dis = dis;
            }
        }
        groundTrackInfo.id = groundPoint1Ind;
        groundTrackInfo.start = trackNode[groundPoint1Ind].position;
        groundTrackInfo.end = trackNode[groundPoint2Ind].position;
        groundTrackInfo.percent = Mathf.Clamp(DortanorMathUtil.PointToLine(groundTrackInfo.start, groundTrackInfo.end, pos), 0, 1);
        groundTrackInfo.direct = (groundTrackInfo.end - groundTrackInfo.start).normalized;
        // At node 0 the next direction comes from the previous ground's last segment,
        // second-to-last node to last node; without a previous ground, movement stops.
        if (groundPoint2Ind > 0)
        {
            groundTrackInfo.nextDirect = (trackNode[groundPoint2Ind - 1].position - groundTrackInfo.end).normalized;
        }
        else
        {
            if (ground.preGround != null)
            {
                groundTrackInfo.nextDirect = (ground.preGround.trackNode[ground.preGround.trackNode.Length - 1].position - ground.preGround.trackNode[ground.preGround.trackNode.Length - 2].position).normalized;
            }
            else
            {
                isFindGround = false;
            }
        }
    }

    /// <summary>
    /// Vector3.Angle returns 0..180, so only the 0–45 and 135–180 ranges can match: true when
    /// facing roughly along or against world +Z.
    /// </summary>
    bool isForwardMove()
    {
        var angle = Vector3.Angle(Self.forward, Vector3.forward);
        if (angle >= -45 && angle < 45 || angle >= 135 && angle < 225 || angle >= -225 && angle < -135)
            return true;
        return false;
    }
    #endregion

    #region update
    /// <summary>
    /// While airborne and not flying, airtime accumulates and isGrounded turns false after 1 s.
    /// Gravity is skipped during bounces and while Jump_Start plays.
    /// </summary>
    public override void UpdateLate()
    {
        if (character.isJump)
            jumpCount++;
        if (!characterController.isGrounded && !character.isFly)
        {
            leaveGroundT += Time.deltaTime;
            character.jumpTime += Time.deltaTime;
            if (leaveGroundT >= 1)
            {
                isGrounded = false;
            }
            if (!character.isBounce)
            {
                var jumpStartAni = playerCtrl.characterModelCtrl.aniControl.animator.GetCurrentAnimatorStateInfo(0).IsName("Jump_Start");
                if (!jumpStartAni)
                {
                    speedY -= playerCtrl.gravity * Time.deltaTime;
                    // A fall is only started when no jump is active or the jump animation has
                    // finished (normalizedTime ≥ 1), and not while rowing.
                    if ((!character.isJump
                        || character.isJump && playerCtrl.characterModelCtrl.aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                        && !playerCtrl.isRowing)
                    {
                        if (!character.isFall && canFall())
                        {
                            character.isFall = true;
                            playerCtrl.OnFall();
                        }
                    }
                }
            }
        }
        else
        {
            // Landing is only reported after more than five UpdateLate calls with isJump set since
            // Jump reset jumpCount. This way the frames right after takeoff, when the controller
            // can still report grounded, do not end the jump.
            if (!isGrounded && !character.isFly && jumpCount > 5)
            {
                leaveGroundT = 0;
                isGrounded = true;
                playerCtrl.OnGround();
            }
            if (character.isJump && jumpCount > 5)
            {
                character.isJump = false;
            }
            // A bounce landing reports ground regardless of jumpCount.
            if (character.isBounce)
            {
                EndBounce();
                leaveGroundT = 0;
                isGrounded = true;
                playerCtrl.OnGround();
            }
            if (character.isFall)
            {
                // OnFall is called both when a fall starts and when it ends; the flag is changed
                // before each call so the handler can tell which.
                character.isFall = false;
                playerCtrl.OnFall();
            }
            if (character.isShot)
            {
                character.isShot = false;
            }
            // speedY is kept on a jump's grounded takeoff frames so the jump impulse is not wiped.
            if (!character.isJump)
                speedY = 0;
        }
        base.UpdateLate();
    }

    /// <summary>
    /// Re-enables lane shifting and picks the lane nearest the landing spot, measured from the
    /// track line.
    /// </summary>
    private void EndBounce()
    {
        character.isBounce = false;
        character.isCanShift = true;

        groundTrackInfo = character.GetMoveDirection(Self.position);
        var shift = Self.position.x - Self.InverseTransformPoint(groundTrackInfo.start).x;

        Vector3 ePos = Self.position;
        Vector3 pStart = groundTrackInfo.start;
        Vector3 pDir = groundTrackInfo.direct;
        Vector3 oDir = new Vector3(pDir.x, 0, pDir.z);

        Vector3 start2e = ePos - pStart;
        start2e.y = 0;
        // The Y of the cross product gives the side: with a track direction of (0,0,1), a point to
        // the right gives -1, so d = 1 and right is positive, matching ChangeTrack(1).
        var d = Vector3.Cross(start2e, pDir).y > 0 ? -1 : 1;
        // |start2e|·sin(angle) is the perpendicular distance from the track line on the XZ plane.
        shift = start2e.magnitude * Mathf.Sin(Vector3.Angle(start2e, oDir) * Mathf.PI / 180) * d;

        // Divides by half the road width and truncates toward zero. With roadWidth 2, a shift of
        // 1.5 gives lane 1, 0.9 gives 0, and -3 is clamped to -1.
        var t = (int)(shift / (PlayerControl.Instance.roadWidth * 0.5f));
        character.trackId = Mathf.Clamp(t, -1, 1);
        if (recorder != null)
            recorder.RestoreCameraParam();
    }

    /// <summary>
    /// Editor context-menu helper that logs a fixed world point in this transform's local space.
    /// </summary>
    [ContextMenu("Tset")]
    void Test()
    {
        LanbeRa.Logger.Info(Self.InverseTransformPoint(new Vector3(0, 0, 235)).ToString());
    }

    /// <summary>
    /// Targets the lane point trackId·roadWidth to the right of the track line; Cross(up, dir)
    /// points to the right of dir.
    /// </summary>
    private void CheckTrack()
    {
        var dir = groundMoveDirection;
        var posSelf = Self.position;
        var posTrack = groundTrackInfo.start;
        middlePoint = posTrack + dir * Vector3.Dot(posSelf - posTrack, dir);
        shiftPoint = middlePoint + Vector3.Cross(Vector3.up, dir).normalized * character.trackId * playerCtrl.roadWidth;

        var targetPos = new Vector3(shiftPoint.x - Self.position.x, 0, shiftPoint.z - Self.position.z);
        // The step is shiftSpeed·dt scaled by shiftCurve of the squared distance over roadWidth².
        // For example, 1 unit away with roadWidth 2 gives a curve input of 0.25.
        shiftDir = targetPos.normalized * shiftSpeed * Time.deltaTime * shiftCurve.Evaluate(targetPos.sqrMagnitude / sqrRoadWidth);
        // Clamped so the step never overshoots the lane point.
        if (shiftDir.sqrMagnitude > targetPos.sqrMagnitude)
        {
            shiftDir = targetPos;
        }

        if (playerCtrl.isBalanceShift)
        {
            // Device tilt is doubled, and the keyboard axis is used only when the accelerometer
            // reads exactly 0. The result is clamped to ±0.8 and smoothed at rate 10.
            targetBalanceX = Input.acceleration.x * 2;
            if (targetBalanceX == 0)
                targetBalanceX = Input.GetAxis("Horizontal");
            
            targetBalanceX = Mathf.Min(targetBalanceX, maxBalanceX);
            targetBalanceX = Mathf.Max(targetBalanceX, -maxBalanceX);
            curBalanceX = Mathf.Lerp(curBalanceX, targetBalanceX, Time.deltaTime * 10);

            // Balance mode replaces the lane target; MoveForward scales this by deltaTime·3 before
            // use.
            shiftDir = Self.right * playerCtrl.roadWidth * curBalanceX;
        }
    }

    float shiftTime = 0f;
    /// <summary>
    /// Look-ahead time used to place the turn raycasts where the character will be 0.1 s later.
    /// </summary>
    float changeTrackTime = 0.1f;
    float balanceX = 0;

    public AnimationCurve shiftCurve;
    /// <summary>
    /// Set by StartAcc and BounceToPosition, and may be null; the camera is restored when
    /// acceleration or a bounce ends.
    /// </summary>
    CameraParameterRecorder recorder;

    float curBalanceX = 0;
    float lastBalanX = 0;
    float targetBalanceX = 0;
    float maxBalanceX = 0.8f;
    float limitBalanceX = 0;

    bool canBalanceLeft()
    {
        RaycastHit hit;
        // Casts 1 unit sideways from 3 units up; any ground or obstacle hit blocks leaning that
        // way.
        if (Physics.Raycast(Self.position + Self.up * 3, -Self.right, out hit, 1, groundLayer))
        {
            return false;
        }
        return true;
    }

    bool canBalanceRight()
    {
        RaycastHit hit;
        if (Physics.Raycast(Self.position + Self.up * 3, Self.right, out hit, 1, groundLayer))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when either downward ray misses within fallDis, one from the position and one 1.5
    /// behind, both from 1 unit up. A fall starts as soon as one end loses ground.
    /// </summary>
    bool canFall()
    {
        RaycastHit hit;
        if (!Physics.Raycast(Self.position - Self.forward * 1.5f + Self.up, -Self.up, out hit,playerCtrl.fallDis, groundLayer)
            || !Physics.Raycast(Self.position + Self.up, -Self.up, out hit, playerCtrl.fallDis, groundLayer))
        {
            return true;
        }
        return false;
    }

    private void UpdateFlyHeight()
    {
        if (character.isFly)
        {
            // Moves toward the track start height plus flyHeight by twice the gap per second: a
            // 5-unit gap at dt 0.02 gives 0.2 this frame.
            verticleDir = Self.TransformDirection(new Vector3(0, (groundTrackInfo.start.y - Self.position.y + (Self.up * character.flyHeight).y) * Time.deltaTime * 2, 0));
        }
        else
        {
            verticleDir = Vector3.zero;
        }
    }
    #endregion

    #region Action
    /// <summary>
    /// Sets the vertical impulse and resets jumpCount, which gates the landing logic in UpdateLate.
    /// For the player it also records the camera target and character heights before switching the
    /// camera.
    /// </summary>
    public void Jump()
    {
        if (canJump())
        {
            moveDir.y += playerCtrl.verticalSpeed;
            speedY = playerCtrl.verticalSpeed;

            if (playerCtrl is PlayerControl)
            {
                character.jump_y = CameraFollow.Instance.target.position.y;
                CameraFollow.Instance.SetSlopeCamera();
                character.cur_y = Self.position.y;
            }

            character.isJump = true;

            character.jumpTime = 0;
            character.isRoll = false;
            playerCtrl.OnJump();
            jumpCount = 0;
        }
    }

    /// <summary>
    /// Jumping is refused while already jumping, flying, bouncing, rowing, riding the tiger,
    /// climbing, falling or in either ship state.
    /// </summary>
    public bool canJump()
    {
        return !character.isJump && !character.isFly && !character.isBounce 
            && !playerCtrl.isRowing && !character.isDriverTiger && !character.isClimp && !character.isFall
            && !character.isShipEat && !character.isShipFire;
    }

    bool canRoll()
    {
        // isJump is not checked, so a roll is allowed mid-air. It pushes speedY down by twice
        // verticalSpeed for a fast drop.
        return !character.isRoll && !character.isFly && !character.isBounce && !playerCtrl.isRowing && !character.isDriverTiger && !character.isClimp&&!character.isFall;
    }

    public void Roll()
    {
        if (canRoll())
        {
            moveDir.y -= playerCtrl.verticalSpeed * 2;
            speedY -= playerCtrl.verticalSpeed * 2;

            character.isRoll = true;
            character.rollTime = character.MaxRollTime;
            playerCtrl.OnRoll();
        }
    }

    public override void StartAcc(float accTime, CameraParameterRecorder recorder, bool speedUp)
    {
        // The particle lasts accTime for the player and 0.7 otherwise.
        if (speedUp)
            playerCtrl.showSpeedupParticle(playerCtrl.IsPlayer()?accTime:0.7f);
        character.MaxAccTime = accTime;
        character.isRoll = false;
        character.isAcc = true;
        character.isAccUp = speedUp;
        showSpeedEffect = true;
        this.recorder = recorder;
        // Resetting the timer means a repeated call restarts the full duration.
        character.acceleratorTime = 0;
    }

    public override void StopAcc()
    {
        // Does nothing when no acceleration is active, so the camera is not restored twice.
        if (character.isAcc)
        {
            character.isAcc = false;
            character.acceleratorTime = 0;
            if (recorder != null)
                recorder.RestoreCameraParam();
        }
    }

    public void TurnLeft()
    {
        if (CanTurnLeft())
        {
            shiftTime = 0;
            // isMax is true when already in the leftmost lane (-1). ChangeTrack(-1) is still
            // called whenever the side ray is clear.
            var isMax = Mathf.FloorToInt(character.trackId) == -1;
            if (!isMax)
            {
                playerCtrl.OnTurnLeft(isMax);
            }
            else
            {
                // At the edge, the turn callback only fires outside rowing, bounce, tiger, ride,
                // climb and fly states.
                if (!playerCtrl.isRowing && !character.isBounce && !character.isDriverTiger && !character.isRide && !character.isClimp && !character.isFly)
                    playerCtrl.OnTurnLeft(isMax);
            }
            character.ChangeTrack(-1);
        }
    }

    bool CanTurnLeft()
    {
        RaycastHit hit;
        // Casts left for roadWidth from 1 unit up at the position expected after changeTrackTime;
        // any hit refuses the turn.
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 1, Self.TransformDirection(-Vector3.right), out hit, playerCtrl.roadWidth, groundLayer))
        {
            return false;
        }

        return true;
    }

    public void TurnRight()
    {
        if (CanTurnRight())
        {
            shiftTime = 0;
            // Mirror of TurnLeft for the rightmost lane (+1).
            var isMax = Mathf.FloorToInt(character.trackId) == 1;
            if (!isMax)
            {
                playerCtrl.OnTurnRight(isMax);
            }
            else
            {
                if (!playerCtrl.isRowing && !character.isBounce && !character.isDriverTiger && !character.isRide && !character.isClimp && !character.isFly)
                    playerCtrl.OnTurnRight(isMax);
            }
            character.ChangeTrack(1);
        }
    }

    bool CanTurnRight()
    {
        RaycastHit hit;
        // Same look-ahead check as CanTurnLeft, but the ray starts 0.5 units up instead of 1.
        if (Physics.Raycast(Self.position + moveDir * changeTrackTime + Self.up * 0.5f, Self.TransformDirection(Vector3.right), out hit, playerCtrl.roadWidth, groundLayer))
        {
            return false;
        }

        return true;
    }

    public override void BounceToPosition(Vector3 start, Vector3 target, float speed, float gravity, CameraParameterRecorder recorder)
    {
        // A request whose target is within 1 unit of the current bounceTarget is ignored, so
        // repeated triggers do not restart the bounce.
        if ((target - bounceTarget).magnitude < 1)
            return;
        playerCtrl.trans.position = start;

        bounceSpeedY = GetBounceSpeedY(start, target, speed, gravity);
        bounceSpeed = speed;
        bounceGravity = gravity;
        bounceTime = 0;
        bounceStart = start;
        bounceTarget = target;

        bounceDiretion = target - start;
        // Only the horizontal direction is kept; the vertical part comes from bounceSpeedY.
        bounceDiretion = new Vector3(bounceDiretion.x, 0, bounceDiretion.z).normalized;
        character.isBounce = true;
        this.recorder = recorder;
        playerCtrl.OnBounceJump();
    }

    public float bounceTime;
    public Vector3 bounceDiretion;

    /// <summary>
    /// Gravity is integrated into the vertical speed each frame while horizontal speed stays
    /// constant. The lane shift only applies when isCanShift is set, which EndBounce restores.
    /// </summary>
    public void Bounce()
    {
        bounceSpeedY -= bounceGravity * Time.deltaTime;

        moveDir = bounceDiretion * bounceSpeed;
        moveDir.y += bounceSpeedY;
        characterController.Move(moveDir * Time.deltaTime + (character.isCanShift? shiftDir:Vector3.zero));
    }

    /// <summary>
    /// t = horizontal distance / speed, and vy = g·t/2 + dy/t lands at the target height after t.
    /// For distance 20, speed 10, g 10 and dy 0: t = 2, vy = 10, and the height after 2 s is 20 −
    /// 20 = 0. Speeds of 5 or less return 0.
    /// </summary>
    float GetBounceSpeedY(Vector3 start, Vector3 target, float speed, float gravity)
    {
        if (speed > 5)
        {
            var startXZ = start;
            // The XZ unit direction has y = 0, so the dot product measures only the horizontal
            // distance.
            var distance = Vector3.Dot(target - startXZ, (new Vector3(target.x, 0, target.z) - new Vector3(startXZ.x, 0, startXZ.z)).normalized);
            var xTotalTime = distance / speed;
            var yTotalTime = xTotalTime;

            float yDistance = target.y - start.y;
            var speedY = gravity * yTotalTime * 0.5f + yDistance / yTotalTime;
            return speedY;
        }

        return 0;
    }

    public Vector3 bounceStart;
    public float bounceSpeedY;
    #endregion
    /// <summary>
    /// Running ignores critical hits and double taps.
    /// </summary>
    public override void HandleCriticalHit()
    {
    }
    public override void HandleDoubleTap()
    {
    }

    /// <summary>
    /// Counts UpdateLate calls made while isJump is set; Jump resets it to 0.
    /// </summary>
    int jumpCount = 0;
    /// <summary>
    /// Seconds spent airborne since the last reported landing.
    /// </summary>
    float leaveGroundT = 0;
    /// <summary>
    /// This state's own grounded flag, separate from characterController.isGrounded; it changes
    /// only after 1 s airborne or on a reported landing.
    /// </summary>
    bool isGrounded = true;
}
