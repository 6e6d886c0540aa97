/*
 * Drives a hovering boss that keeps pace with the running player along a track, works through
 * configured attack lists and takes damage on two bars. Init and SetEnemyControlPos must both run
 * before LateUpdate, which moves the boss with UpdateSpeed and then steps UpdateBossState. That
 * state step covers a fall-in, attack entries that throw or summon enemies, and a rest cycle
 * entered when the armor bar breaks. OnHurt sends damage to armor or HP depending on state and
 * current entry, can switch to the angry list once, and starts the death sequence that LateUpdate
 * waits out before spawning rewards and despawning.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarrotBoss : EnemyBase
{
    #region name definition
    const string Animation_Name_Fly = "Fly";
    const string Animation_Name_Angry = "Angry";

    const string Animation_Name_Hurt1 = "Hurt1";
    const string Animation_Name_Hurt2 = "Hurt2";

    const string Animaiton_Name_Call = "Call";
    const string Animation_Name_ThrowRight = "Throw_RightHand";
    const string Animation_Name_ThrowLeft = "Throw_LeftHand";

    const string Animation_Name_Dead = "Dead";
    const string Animation_Name_Taunt = "Taunt";
    #endregion

    #region flag

    /// <summary>
    /// curState and preState are written only through CurrentState, so preState always holds the
    /// state before the latest assignment; the rest cycle reads it to resume the list it
    /// interrupted.
    /// </summary>
    private StateFlag curState;
    private StateFlag preState;

    private StateFlag CurrentState
    {
        get
        {
            return curState;
        }
        set
        {
            preState = curState;
            curState = value;
        }
    }

    #endregion

    #region animation

    /// <summary>
    /// The three Animation components play the same clip names together through PlayAnimation; only
    /// bossAni is checked for what is playing.
    /// </summary>
    public Animation umbrellaAni;
    public Animation bossAni;
    public Animation clothesAni;

    public Transform leftHand;
    public Transform rightHand;

    /// <summary>
    /// Holds the Animation played at death; LateUpdate waits for it and bossAni to stop before
    /// removing the boss.
    /// </summary>
    public GameObject camera;
    public GameObject deadEffect;
    public GameObject recycleEffect;
    public GameObject sightEffect;

    public GameObject invincibleEffect;
    public AnimationKeyFrame invincibleKeyframe;

    #endregion

    /// <summary>
    /// Attack lists walked by UpdateAttackLogic, both indexed by attackIndex: attackData normally,
    /// angryData once the boss turns angry.
    /// </summary>
    BossAttackData[] attackData;
    BossAttackData[] angryData;

    /// <summary>
    /// Init raises the boss by startHeight and the fall lowers it by startHeight minus endHeight,
    /// leaving it endHeight above where Init found it; spawn positions subtract endHeight to get
    /// back to that level.
    /// </summary>
    public float startHeight;
    public float endHeight;
    public float fallTime;

    /// <summary>
    /// Optional speed segments cycled by UpdateSpeed, each adding its speed for its time on top of
    /// the player's pace.
    /// </summary>
    public BossTimeLineData[] timeLine;

    /// <summary>
    /// Rest cycle settings: move back by restMoveDistance and down by restMoveHeight over
    /// restMoveTime, hold for restTime, then return the same way.
    /// </summary>
    public float restTime = 5f;
    public float restMoveDistance;
    public float restMoveHeight;
    public float restMoveTime;
    public AnimationKeyFrame leftKeyFrame;
    public AnimationKeyFrame rightKeyFrame;

    public int angryProbability;

    /// <summary>
    /// When set, OnHurt scales HP damage by a random factor between 0.9 and 1.1.
    /// </summary>
    public bool openAttackRandom;

    float curTime;

    /// <summary>
    /// HP is the full value from Init and curHP the remainder; the HP bar and the anger test use
    /// their ratio.
    /// </summary>
    int HP;

    /// <summary>
    /// attackIndex selects the current entry; curTime times the wait before it, curSubTime times
    /// each throw or summon inside it and also the rest move, and attackSubIndex counts the ids
    /// already used.
    /// </summary>
    int attackIndex;
    float curSubTime;
    float curRestTime;
    int attackSubIndex;

    float bossTime;
    int timeLineIndex;

    EnemyTrackInfo trackInfo;
    int trackId;
    int curHP;

    /// <summary>
    /// One of the Rest_State constants, stepped Start, Still, End while in State_None.
    /// </summary>
    int restState;

    float leftTime;
    float rightTime;
    bool isLeftHand;

    /// <summary>
    /// True while the newly angry boss glides back from its rest offset, before angry attacks
    /// begin.
    /// </summary>
    bool startAngry;
    BezierData[] curveData;
    BezierData curCurveData;
    BezierUtil curCurve;
    /// <summary>
    /// Base position for rest moves and curve offsets; every track move is added to it too, so the
    /// offsets ride along with the boss.
    /// </summary>
    Vector3 initPos;
    float curCurveTime;
    Vector3 curveOffset;
    float curveSubTime;

    Animation cameraAni;

    /// <summary>
    /// Enemies spawned by this boss that have not called back yet; CheckEnemyExit scans it before
    /// an entry can finish.
    /// </summary>
    List<Enemy> enemyList = new List<Enemy>();

    /// <summary>
    /// Tier of BossDataManager.enemyHP used for spawned enemies; it rises by one each time an
    /// attack list wraps.
    /// </summary>
    int enemyHpIndex;

    BossRewardData[] bossReward;

    public override void Awake()
    {
        base.Awake();
        // Clip lengths are cached so the throw keyframes can be turned into times in
        // UpdateAttackLogic.
        leftTime = bossAni[Animation_Name_ThrowLeft].length;
        rightTime = bossAni[Animation_Name_ThrowRight].length;
        // One Bezier helper is reused for every rest curve and is added when the object lacks one.
        curCurve = GetComponent<BezierUtil>();
        if (curCurve == null) curCurve = gameObject.AddComponent<BezierUtil>();

        cameraAni = camera.GetComponent<Animation>();


    }

    /// <summary>
    /// Resets per-life state so a respawned boss falls in again with models shown, no spawned
    /// enemies tracked and effects hidden.
    /// </summary>
    void OnEnable()
    {
        CurrentState = StateFlag.State_Fall;
        curTime = 0;
        curSubTime = 0;
        attackIndex = 0;

        bossTime = 0;
        timeLineIndex = 0;
        enemyHpIndex = 0;
        umbrellaAni.gameObject.SetActive(true);
        bossAni.gameObject.SetActive(true);
        clothesAni.gameObject.SetActive(true);
        PlayAnimation(Animation_Name_Fly, true);

        enemyList.Clear();
        restState = Rest_State_Start;

        startAngry = false;
        camera.SetActive(false);

        if (deadEffect) deadEffect.SetActive(false);
        if (recycleEffect) recycleEffect.SetActive(false);
        if (sightEffect) sightEffect.SetActive(false);

        if (invincibleEffect) invincibleEffect.SetActive(false);
        isInvincibleFrame = true;

        isShowFinger = false;


    }

    /// <summary>
    /// 初始化CarrotBoss的数据
    /// </summary>
    public void Init(BezierData[] curveData, BossAttackData[] attackData, BossAttackData[] angryData, int trackId, int HP, BossRewardData[] rewardData)
    {
        this.curveData = curveData;
        this.attackData = attackData;
        this.angryData = angryData;
        this.trackId = trackId;
        // initPos is taken after this raise, so it follows the same fall as the transform.
        Trans.position += Vector3.up * startHeight;

        this.HP = HP;
        curHP = HP;

        initPos = Trans.position;
        // Armor is a quarter of HP, rounded down: HP 200 gives 50 and HP 7 gives 1.
        curArmor = armor = HP >> 2;

        bossReward = rewardData;

        if (GameRunUI.instance) GameRunUI.instance.ShowBossHP(curArmor, armor, true);

        if (invincibleEffect) invincibleEffect.SetActive(true);
    }

    /// <summary>
    /// 可控轨道调用的方法
    /// </summary>
    /// <param name="trackPoint"> 该物体的轨道信息 </param>
    /// <param name="ground"> 该物体的轨道地块信息 </param>
    public void SetEnemyControlPos(TrackIndexAndOffset trackPoint, Ground ground)
    {
        // Builds the boss's own track cursor on the ground's first node list; every later move in
        // this class reads or advances it, so it must be set before the first running LateUpdate.
        trackInfo = new EnemyTrackInfo();
        trackInfo.trackPoint.curIndex = trackPoint.curIndex;
        trackInfo.trackPoint.deltaDistance = trackPoint.deltaDistance;
        trackInfo.curGround = ground;
        trackInfo.curGroundNodes = ground.trackNodes[0].nodes;

        TrackInfoUtils.UpdateInformation(trackInfo);
    }

    void LateUpdate()
    {
        // Nothing moves or counts down while the game is not running.
        if (Master.GameState != GameState.Running)
        {
            return;
        }

        if (curHP <= 0)
        {
            // After death the boss stays until both the death clip and the camera clip have
            // finished, then hands control back and leaves.
            if (!bossAni.isPlaying && !cameraAni.isPlaying)
            {
                BossDataManager.Instance.IsBossAppear = false;

                PlayerControl.Instance.RestRun();
                CameraFollow.Instance.cam.gameObject.SetActive(true);
                if (bossReward != null && bossReward.Length > 0)
                {
                    // The reward box goes to the boss's current track point and faces against the
                    // track direction.
                    GameObject treasureBox = LTPoolManager.Instance.Spawn("Particle", 6);
                    treasureBox.transform.position = trackInfo.start + trackInfo.moveDir * trackInfo.trackPoint.deltaDistance;

                    treasureBox.transform.forward = -TrackInfoUtils.GetDirectionLerp(trackInfo);

                    treasureBox.SetActive(true);
                    BossTreasure treasure = treasureBox.GetComponent<BossTreasure>();
                    treasure.SetBossReward(bossReward);
                }
                LevelModelManager.Instance.KillEnemy(this);
                LTPoolManager.Instance.Despawn(gameObject);
            }
        }
        else
        {
            UpdateSpeed();
            UpdateBossState();
            if (isShowFinger)
            {
                // The UI finger follows the sight effect's screen position until OnHurt clears
                // isShowFinger.
                if (GameRunUI.instance) GameRunUI.instance.ShowFinger(CameraFollow.Instance.cam.WorldToScreenPoint(sightEffect.transform.position));
            }
        }
    }

    #region Animation Event



    public void HideModel()
    {
        umbrellaAni.gameObject.SetActive(false);
        bossAni.gameObject.SetActive(false);
        clothesAni.gameObject.SetActive(false);
    }

    public void ShowTreasure()
    {
    }

    public void PlayRecycleEffect()
    {
        Utils.PlayParticleSystem(recycleEffect);
    }
    #endregion

    #region logic
    void UpdateSpeed()
    {
        Vector3 move;
        //如果没有配置时间轴数据就按照正常速度一直跑
        if (timeLine == null || timeLine.Length == 0)
        {
            move = TrackInfoUtils.MoveForward(trackInfo, PlayerControl.Instance.running.MoveDeltaDistance);
            Trans.position += move;
            initPos += move;
        }
        else
        {
            // A segment's extra speed counts only up to its end: with time 2, bossTime 1.99 and a
            // 0.02 frame, only 0.01 seconds are used and the rest is not carried into the next
            // segment.
            float normalDeltaTime = bossTime + Time.deltaTime <= timeLine[timeLineIndex].time ? Time.deltaTime : timeLine[timeLineIndex].time - bossTime;
            float deltaDistance = PlayerControl.Instance.running.MoveDeltaDistance + normalDeltaTime * timeLine[timeLineIndex].speed;
            move = TrackInfoUtils.Move(trackInfo, deltaDistance);
            Trans.position += move;
            initPos += move;

            bossTime += Time.deltaTime;

            if (bossTime >= timeLine[timeLineIndex].time)
            {
                bossTime = timeLine[timeLineIndex].time;
                timeLineIndex++;
                bossTime = 0;
            }
            // After the last segment the timeline starts over from the first.
            if (timeLineIndex >= timeLine.Length) timeLineIndex = 0;
        }
    }

    void UpdateBossState()
    {
        // State_None is the rest entered when armor breaks: a back-and-down move, a taunt and
        // hold, then the return move before the interrupted list resumes.
        if (CurrentState == StateFlag.State_None)
        {
            if (restState == Rest_State_Start)
            {
                if (restMoveTime != 0)
                {
                    // The last step is clipped so the totals are exactly restMoveDistance and
                    // restMoveHeight: with restMoveTime 1 and curSubTime 0.98, a 0.05 frame moves
                    // only 0.02 of the way.
                    float deltaTime = curSubTime + Time.deltaTime <= restMoveTime ? Time.deltaTime : restMoveTime - curSubTime;
                    curSubTime += Time.deltaTime;

                    initPos += TrackInfoUtils.MoveBack(trackInfo, restMoveDistance * deltaTime / restMoveTime);
                    initPos += Vector3.down * restMoveHeight * deltaTime / restMoveTime;
                }

                // With restMoveTime 0 this is true at once, so the boss goes straight to holding.
                if (curSubTime >= restMoveTime)
                {
                    curSubTime = restMoveTime;
                    curRestTime = 0;
                    restState = Rest_State_Still;
                    PlayAnimation(Animation_Name_Taunt, false);
                }
            }
            else if (restState == Rest_State_Still)
            {
                if (curRestTime < restTime)
                {
                    curRestTime += Time.deltaTime;
                }
                else
                {
                    curRestTime = 0;
                    restState = Rest_State_End;
                }
            }
            else if (restState == Rest_State_End)
            {
                if (restMoveTime != 0)
                {
                    // curSubTime now counts down from restMoveTime, undoing the earlier move by
                    // the same amounts.
                    float deltaTime = curSubTime - Time.deltaTime >= 0 ? Time.deltaTime : curSubTime;
                    curSubTime -= Time.deltaTime;

                    initPos += TrackInfoUtils.MoveForward(trackInfo, restMoveDistance * deltaTime / restMoveTime);
                    initPos += Vector3.up * restMoveHeight * deltaTime / restMoveTime;
                }

                if (curSubTime <= 0)
                {
                    curTime = 0;
                    curSubTime = 0;
                    restState = Rest_State_Start;

                    // Resumes the state the armor break interrupted; this assignment also sets
                    // preState to State_None.
                    CurrentState = preState;

                    // The entry running when the armor broke is done and 休息 entries are skipped;
                    // if only 休息 entries remain, attackIndex is left at the list length and
                    // UpdateAttackLogic wraps it.
                    attackIndex++;

                    if (CurrentState == StateFlag.State_Attack)
                    {
                        if (attackIndex >= attackData.Length) attackIndex = 0;
                        while (attackIndex < attackData.Length && attackData[attackIndex].attackType == BossAttackData.AttackType.休息)
                        {
                            attackIndex++;
                        }
                    }
                    else if (CurrentState == StateFlag.State_Angry)
                    {
                        if (attackIndex >= angryData.Length) attackIndex = 0;
                        while (attackIndex < angryData.Length && angryData[attackIndex].attackType == BossAttackData.AttackType.休息)
                        {
                            attackIndex++;
                        }
                    }
                    // Armor refills to full for the next cycle.
                    curArmor = armor;
                    if (GameRunUI.instance) GameRunUI.instance.ShowBossHP(curArmor, armor, true);

                    if (invincibleEffect) invincibleEffect.SetActive(true);
                }
            }
            Trans.position = initPos;

            // The curve loaded by the last 休息 entry is added, rotated into the boss's facing and
            // sampled with curCurveTime, which advances only while resting.
            if (curCurveData != null)
            {
                curCurveTime += Time.deltaTime;

                Vector3 bezierOffset = curCurve.GetPointAtDistance(curCurveTime);
                Trans.position = initPos + Trans.rotation * bezierOffset;
            }

            if (!bossAni.isPlaying) PlayAnimation(Animation_Name_Fly, true);
        }
        else if (CurrentState == StateFlag.State_Fall)
        {
            // With startHeight 10, endHeight 2 and fallTime 2 the boss drops 4 units per second, 8
            // in total, with the last frame clipped to land exactly.
            if (curTime < fallTime)
            {
                float fallDeltaTime = curTime + Time.deltaTime <= fallTime ? Time.deltaTime : fallTime - curTime;
                curTime += Time.deltaTime;

                float fallDeltaHeight = (startHeight - endHeight) * fallDeltaTime / fallTime;

                Trans.position -= Vector3.up * fallDeltaHeight;
                initPos -= Vector3.up * fallDeltaHeight;

                if (curTime >= fallTime)
                {
                    curTime = 0;
                    CurrentState = StateFlag.State_Attack;
                    // When an invincibleEffect is assigned, Angry plays once after landing and the
                    // attack state waits for that clip to end.
                    if (invincibleEffect)
                    {
                        PlayAnimation(Animation_Name_Angry, false);
                        isInvincibleFrame = false;
                    }
                }
            }
        }
        else if (CurrentState == StateFlag.State_Attack)
        {
            if (!bossAni.IsPlaying(Animation_Name_Angry))
            {
                UpdateAttackLogic(attackData);
            }
        }
        else if (CurrentState == StateFlag.State_Angry)
        {
            // curSubTime still holds the unfinished rest time from the moment of anger; counting
            // it down completes the return move while curveOffset blends to zero, so with
            // curveSubTime 1 and curSubTime 0.5 half the offset remains.
            if (startAngry)
            {
                if (curSubTime > 0)
                {
                    float deltaTime = curSubTime - Time.deltaTime >= 0 ? Time.deltaTime : curSubTime;
                    curSubTime -= Time.deltaTime;

                    if (restMoveTime != 0)
                    {
                        initPos += TrackInfoUtils.MoveForward(trackInfo, restMoveDistance * deltaTime / restMoveTime);
                        initPos += Vector3.up * restMoveHeight * deltaTime / restMoveTime;
                    }

                    Vector3 randomFirstPoint = Vector3.Lerp(Vector3.zero, curveOffset, curSubTime / curveSubTime);

                    Trans.position = initPos + randomFirstPoint;

                    if (curSubTime <= 0)
                    {
                        curTime = 0;
                        curSubTime = 0;
                        restState = Rest_State_Start;
                    }
                }
                // If anger began with no rest time left, the glide is skipped at once.
                if (curSubTime <= 0) startAngry = false;
                if (!bossAni.isPlaying) PlayAnimation(Animation_Name_Fly, true);
            }
            if (!startAngry && !bossAni.IsPlaying(Animation_Name_Angry))
            {
                UpdateAttackLogic(angryData);
            }
        }

        // Every frame, in every state, the boss faces against the track direction.
        Trans.forward = -TrackInfoUtils.GetDirectionLerp(trackInfo);

        // The flag cleared when Angry starts is set again once that clip passes the time given by
        // invincibleKeyframe, or at once if Angry is not playing.
        if (!isInvincibleFrame)
        {
            if (bossAni.IsPlaying(Animation_Name_Angry))
            {
                if (bossAni[Animation_Name_Angry].time >= invincibleKeyframe.GetKeyFrameTime(bossAni[Animation_Name_Angry].length))
                {
                    isInvincibleFrame = true;
                }
            }
            else
            {
                isInvincibleFrame = true;
            }
        }
    }

    void UpdateAttackLogic(BossAttackData[] attackData)
    {
        // Each wrap of the list moves spawned enemies to the next HP tier and stops at the last:
        // with three tiers the index goes 0, 1, 2 and stays at 2.
        if (attackIndex >= attackData.Length)
        {
            attackIndex = 0;
            if (enemyHpIndex < BossDataManager.Instance.enemyHP.Length - 1)
            {
                enemyHpIndex++;
            }
        }

        //先判断当前是否触发攻击，如果没有触发攻击就累计等待时间
        float interval = attackData[attackIndex].attackType == BossAttackData.AttackType.休息 ? 0 : attackData[attackIndex].interval;

        // A 休息 entry waits no time, so its setup runs on its first frame; other entries wait their
        // interval, and their actions start only once curTime has passed it.
        if (curTime <= interval)
        {
            curTime += Time.deltaTime;
            if (curTime >= interval)
            {
                curSubTime = 0;
                attackSubIndex = 0;

                // Setting up a 休息 entry loads a random curve into the shared helper with duration
                // twice restMoveTime plus the entry's interval, rebases initPos to the current
                // position and shows the sight marker and finger.
                if (attackData[attackIndex].attackType == BossAttackData.AttackType.休息)
                {
                    curCurveData = curveData != null ? curveData[UnityEngine.Random.Range(0, curveData.Length)] : null;
                    if (curCurveData != null)
                    {
                        curCurveData.TransformBezierUtil(curCurve);
                        curCurve.duration = 2 * restMoveTime + attackData[attackIndex].interval;
                    }

                    initPos = transform.position;
                    curCurveTime = 0;

                    if (sightEffect) sightEffect.SetActive(true);
                    isShowFinger = true;
                }
            }
        }
        else
        {
            // 休息 has no case here, so this branch does nothing while such an entry is current.
            switch (attackData[attackIndex].attackType)
            {
                case BossAttackData.AttackType.抛出小怪:
                    if (attackSubIndex < attackData[attackIndex].ids.Length)
                    {
                        BossThrowData throwData = BossDataManager.Instance.throwData[attackData[attackIndex].ids[attackSubIndex]];
                        // The hand is chosen once per throw: Random.Range(0, 100) gives 0 to 99,
                        // so a leftProbability of 30 picks the left hand 30 percent of the time.
                        if (curSubTime == 0) isLeftHand = UnityEngine.Random.Range(0, 100) < throwData.leftProbability;

                        curSubTime += Time.deltaTime;

                        // The keyframe marks the release point inside the chosen hand's clip.
                        float animationTime = isLeftHand ? leftKeyFrame.GetKeyFrameTime(leftTime) : rightKeyFrame.GetKeyFrameTime(rightTime);

                        if (curSubTime >= attackData[attackIndex].subInterval)
                        {
                            // PlayAnimation returns while the clip is already playing, so calling
                            // it every frame past subInterval starts the throw only once.
                            PlayAnimation(isLeftHand ? Animation_Name_ThrowLeft : Animation_Name_ThrowRight, false, true);
                        }

                        // Enemies leave the hand at subInterval plus the release time: with
                        // subInterval 1 and a release 0.4 seconds into the clip they appear 1.4
                        // seconds after the previous throw.
                        if (curSubTime >= attackData[attackIndex].subInterval + animationTime)
                        {
                            curSubTime = 0;
                            attackSubIndex++;
                            CreateThrowEnemy(isLeftHand ? leftHand.position : rightHand.position, throwData.trackData);
                        }
                    }
                    else if (CheckEnemyExit())
                    {
                        // Once every id is used, the next entry starts only when no spawned enemy
                        // is left ahead of the player.
                        attackIndex++;
                        curTime = 0;
                        restState = Rest_State_Start;
                    }
                    break;
                case BossAttackData.AttackType.召唤小怪:
                    // Summons use a per-id interval instead of subInterval and spawn as soon as it
                    // elapses, with no release keyframe.
                    if (attackSubIndex < attackData[attackIndex].callIds.Length)
                    {
                        BossCallData callData = BossDataManager.Instance.callData[attackData[attackIndex].callIds[attackSubIndex].id];
                        curSubTime += Time.deltaTime;

                        if (curSubTime >= attackData[attackIndex].callIds[attackSubIndex].interval)
                        {
                            curSubTime = 0;
                            attackSubIndex++;
                            PlayAnimation(Animaiton_Name_Call, false, true);
                            CreateCallEnemy(callData);
                        }
                    }
                    else if (CheckEnemyExit())
                    {
                        attackIndex++;
                        curTime = 0;
                        restState = Rest_State_Start;
                    }
                    break;
            }
        }

        if (!bossAni.isPlaying) PlayAnimation(Animation_Name_Fly, true);
    }

    void CreateThrowEnemy(Vector3 position, BossThrowTrackData[] trackData)
    {
        for (int i = 0; i < trackData.Length; i++)
        {
            // An empty enemyId list falls back to id 1; otherwise each track entry picks one id at
            // random.
            int enemyId = 1;
            if (trackData[i].enemyId.Length > 0)
            {
                enemyId = trackData[i].enemyId[UnityEngine.Random.Range(0, trackData[i].enemyId.Length)];
            }
            GameObject enemy = LTPoolManager.Instance.Spawn("Enemy", enemyId);
            enemy.transform.position = position;
            enemy.SetActive(true);

            EnemyTrackInfo info = new EnemyTrackInfo();

            // GetThrowEndPoint advances this new cursor, leaving the boss's trackInfo where it is.
            info.Clone(trackInfo);
            Vector3 endPosition = GetThrowEndPoint(trackData[i], info);



            Enemy enemyState = enemy.GetComponent<Enemy>();

            EnemyAttributeBase enemyAttribute = BossDataManager.Instance.enemyHP[enemyHpIndex];

            // A positive throw distance passes -1 and zero or negative passes 1; HP comes from the
            // current tier's entry for the chosen id.
            enemyState.InitThrow(
                info,
                trackData[i].runSpeed,
                trackData[i].startSpeed,
                trackData[i].duration,
                (int)trackData[i].trackType,
                endPosition,
                trackData[i].distance > 0 ? -1 : 1,
                enemyAttribute.level,
                GetEnemyHP(enemyAttribute.HP, enemyId),
                EnemyCallBackEvt
                );

            // Tracked here until its callback removes it, and also registered with EnemyManager.
            enemyList.Add(enemyState);
            EnemyManager.Instance.AddEnemy(enemyState);
        }
    }

    void EnemyCallBackEvt(Enemy enemy)
    {
        enemyList.Remove(enemy);
    }

    Vector3 GetThrowEndPoint(BossThrowTrackData data, EnemyTrackInfo info)
    {
        // Subtracting endHeight brings the boss's hover point back to its track level.
        Vector3 endPos = transform.position - Vector3.up * endHeight;

        endPos += TrackInfoUtils.Move(info, data.distance);
        // The sideways offset is the lane difference times road width: with roadWidth 2, trackType
        // 3 and trackId 1 the point lands 4 units to the right of the move direction.
        endPos += Quaternion.LookRotation(info.moveDir) * Vector3.right * info.curGround.roadWidth * ((int)data.trackType - trackId);

        return endPos;
    }

    void CreateCallEnemy(BossCallData callData)
    {
        int enemyId = 1;
        if (callData.enemyId.Length > 0)
        {
            enemyId = callData.enemyId[UnityEngine.Random.Range(0, callData.enemyId.Length)];
        }

        GameObject enemy = LTPoolManager.Instance.Spawn("Enemy", enemyId);
        // The enemy starts callData.height above track level, since the boss itself hovers
        // endHeight above it.
        enemy.transform.position = transform.position + Vector3.up * (callData.height - endHeight);
        enemy.SetActive(true);

        int curveId = callData.curveId[UnityEngine.Random.Range(0, callData.curveId.Length)];
        // A curve id of -1 gives the enemy no curve; any other id gives it a clone from
        // BezierCurveManager.
        BezierData data = curveId == -1 ? null : BezierCurveManager.Instance.bezier[curveId].Clone();

        Enemy enemyState = enemy.GetComponent<Enemy>();
        //新建一套轨道信息控制召唤物体的运动
        EnemyTrackInfo callTrackInfo = new EnemyTrackInfo();
        callTrackInfo.Clone(trackInfo);

        // The cursor is advanced twice, by distance to the start point and then by dis_offset to
        // the end point; each point is recorded and handed to SetEnemyControlPos with its ground.
        enemy.transform.position += TrackInfoUtils.Move(callTrackInfo, callData.distance);

        Ground startGround = callTrackInfo.curGround;

        TrackIndexAndOffset startPoint = new TrackIndexAndOffset();
        startPoint.Clone(callTrackInfo.trackPoint);

        enemy.transform.position += TrackInfoUtils.Move(callTrackInfo, callData.dis_offset);
        Ground curGround = callTrackInfo.curGround;

        Vector3 direction = TrackInfoUtils.GetDirectionLerp(callTrackInfo);
        // dirType 0 faces along the track and any other value against it.
        enemy.transform.forward = direction * (callData.dirType == 0 ? 1 : -1);


        TrackIndexAndOffset endPoint = new TrackIndexAndOffset();
        endPoint.Clone(callTrackInfo.trackPoint);

        EnemyAttributeBase enemyAttribute = BossDataManager.Instance.enemyHP[enemyHpIndex];

        // Unlike throws, this sideways offset uses trackType itself rather than its difference
        // from the boss's lane, plus shift.
        enemy.transform.position += Quaternion.LookRotation(direction) * Vector3.right * (callTrackInfo.curGround.roadWidth * (int)callData.trackType + callData.shift);

        enemyState.Init(data,
            callData.enterSpeed,
            callData.runSpeed,
            (int)callData.trackType,
            callData.dirType,
            0, 0,
            callData.shift,
            callData.height,
            callData.dis_offset,
            enemyAttribute.level,
            GetEnemyHP(enemyAttribute.HP, enemyId),
            false,
            EnemyCallBackEvt
            );

        enemyState.SetEnemyControlPos(startPoint, endPoint, startGround, curGround);

        enemyList.Add(enemyState);
        EnemyManager.Instance.AddEnemy(enemyState);
    }

    int GetEnemyHP(EnemyHP[] hp, int enemyId)
    {
        // Returns the HP of the first entry whose enemyID matches; with no match it logs an error
        // and returns 0.
        for (int i = 0; i < hp.Length; i++)
        {
            if (hp[i].enemyID == enemyId)
                return hp[i].HP;
        }

        HowinLog.Error("Enemy血量错误");
        return 0;
    }

    bool CheckEnemyExit()
    {
        // A positive dot product with the player's forward means the enemy is still ahead; an
        // empty list counts as all gone.
        for (int i = 0; i < enemyList.Count; i++)
        {
            if (Vector3.Dot(PlayerControl.Instance.trans.forward, enemyList[i].transform.position - PlayerControl.Instance.trans.position) > 0)
            {
                return false;
            }
        }

        return true;
    }

    public void PlayAnimation(string name, bool loop, bool isCrossFade = false)
    {
        // Only bossAni is checked, so repeating a call for a clip already playing neither restarts
        // it nor touches the other two components.
        if (bossAni.IsPlaying(name)) return;

        AnimationExpend.SafePlayAnim(umbrellaAni, name, loop, isCrossFade);
        AnimationExpend.SafePlayAnim(bossAni, name, loop, isCrossFade);
        // The clothes clip cross-fades whenever clothesAni is set, whatever isCrossFade says.
        AnimationExpend.SafePlayAnim(clothesAni, name, loop, clothesAni != null);
    }

    public override void OnHurt(int damage, Vector3 hurtDir)
    {
        if (curHP <= 0) return;

        // HP takes damage only during a 休息 entry or the rest after an armor break; at other times
        // damage goes to armor.
        if (CheckRest() || CurrentState == StateFlag.State_None)
        {
            bool isDouble = CurrentState == StateFlag.State_None || (BulletCreateUtils.Instance && BulletCreateUtils.Instance.IsCrit());
            float rate = openAttackRandom ? UnityEngine.Random.Range(0.9f, 1.1f) : 1;
            // The product is truncated before doubling: damage 15 at rate 0.95 gives 14, doubled
            // to 28 when resting or on a crit; anything that truncates to 0 still removes 1.
            int newDamage = (int)(damage * rate) * (isDouble ? 2 : 1);
            if (newDamage == 0) newDamage = 1;

            curHP -= newDamage;

            isShowFinger = false;

            if (GameRunUI.instance)
            {
                GameRunUI.instance.HideFinger();
            }

            if (curHP > 0)
            {



                if (GameRunUI.instance)
                {
                    GameRunUI.instance.ShowBossHP(curHP, HP, false);
                }

                // angryProbability is compared as a percentage of HP left. For example, with HP
                // 200 and a value of 30, the boss turns angry below 60 HP. This happens only once:
                // an angry boss resting after its armor breaks has preState angry.
                if (CurrentState != StateFlag.State_Angry && preState != StateFlag.State_Angry && 100 * curHP / HP < angryProbability)
                {
                    CurrentState = StateFlag.State_Angry;
                    startAngry = true;
                    curTime = 0;
                    attackIndex = 0;
                    PlayAnimation(Animation_Name_Angry, false);
                    // The displacement from initPos and the remaining rest time are kept so the
                    // startAngry phase can blend the boss back.
                    curveOffset = Trans.position - initPos;
                    curveSubTime = curSubTime;

                    if (sightEffect) sightEffect.SetActive(false);

                    isInvincibleFrame = false;
                }
                else
                {
                    // bossAni is stopped so a hurt clip already playing restarts, since
                    // PlayAnimation skips names bossAni is still playing.
                    bossAni.Stop();
                    PlayAnimation(UnityEngine.Random.Range(0, 2) == 0 ? Animation_Name_Hurt1 : Animation_Name_Hurt2, false);
                }
            }
            else
            {
                // Death restarts the camera clip, hands the ground's speed to the player and stops
                // the run; LateUpdate finishes the removal when both clips end.
                PlayAnimation(Animation_Name_Dead, false);

                camera.SetActive(true);
                cameraAni.Stop();
                cameraAni.Play(cameraAni.clip.name);
                PlayerControl.Instance.currentSpeed = trackInfo.curGround.moveSpeed;
                PlayerControl.Instance.StopRun();
                CameraFollow.Instance.cam.gameObject.SetActive(false);

                GroundManager.instance.groundType = GroundType.Normal;

                // If the boss dies partway through a rest move, the remaining return is applied at
                // once so it ends at its base position.
                if (curSubTime > 0)
                {
                    //最后结束在固定位置

                    if (restMoveTime != 0)
                    {
                        initPos += TrackInfoUtils.MoveForward(trackInfo, restMoveDistance * curSubTime / restMoveTime);
                        initPos += Vector3.up * restMoveHeight * curSubTime / restMoveTime;
                    }
                    Trans.position = initPos;

                }

                if (sightEffect) sightEffect.SetActive(false);

                if (GameRunUI.instance) GameRunUI.instance.HideBossHP();
            }
        }
        else if (curArmor > 0)
        {
            // Armor takes the raw damage, without the random factor or doubling.
            curArmor -= damage;
            if (curArmor <= 0)
            {
                curArmor = 0;

                if (invincibleEffect) invincibleEffect.SetActive(false);

                // Breaking the armor starts the rest cycle from its first phase, and preState
                // keeps the interrupted state.
                CurrentState = StateFlag.State_None;
                curSubTime = 0;
                restState = Rest_State_Start;
                PlayAnimation(Animation_Name_Fly, true);
            }

            if (GameRunUI.instance)
            {
                GameRunUI.instance.ShowBossHP(Mathf.Max(curArmor, 0), armor, true);
            }
        }
    }

    bool isInvincibleFrame;

    public override bool CanShoot()
    {
        return true;
    }

    public override bool CheckDead()
    {
        return curHP <= 0;
    }

    /// <summary>
    /// Bounds are checked first, so an attackIndex left at the list length reads as not resting.
    /// </summary>
    public bool CheckRest()
    {
        if (CurrentState == StateFlag.State_Angry)
        {
            return attackIndex < angryData.Length && angryData[attackIndex].attackType == BossAttackData.AttackType.休息;
        }
        else return attackIndex < attackData.Length && attackData[attackIndex].attackType == BossAttackData.AttackType.休息;
    }

    #endregion

    public void PlayDeadEffect()
    {
        Utils.PlayParticleSystem(deadEffect);
    }

    bool isShowFinger;

    int armor;
    int curArmor;

    public delegate void EnemyCallBack(Enemy enemy);
    /// <summary>
    /// State_None is the rest after an armor break, entered from OnHurt.
    /// </summary>
    private enum StateFlag
    {
        State_None = 0,
        State_Fall = 1,
        State_Attack = 2,
        State_Angry = 3
    }

    /// <summary>
    /// Phases of the State_None rest: move away, hold, move back.
    /// </summary>
    const int Rest_State_Start = 1;
    const int Rest_State_Still = 2;
    const int Rest_State_End = 3;
}
