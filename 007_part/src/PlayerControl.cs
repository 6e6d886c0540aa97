/*
 * Drives the player character. While the game state is Running or LevelComplete, Update
 * initializes once, reads input, moves and rotates the model, refreshes track info, accumulates
 * run time, distance and score, and forces a fall death after 10 seconds spent airborne off the
 * spline. In any other state Update calls IfDeath. Once IfDie has been true for 1.5 seconds,
 * IfDeath calls GameOver, which either revives through Resurrection or pauses and shows failure
 * UI. Animation and sound reactions are sent as AnimatorEvents through GameEventDispatcher.
 * PlayerDate keeps the combo scoring and ticks debuffs.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using Howin;
using Logger = ZPStudio.Logger;

public class PlayerControl : CharacterControl
{
    /// <summary>
    /// Singleton backing field, set in Awake; Instance refills it from a GameObject named "Player"
    /// if it is still null.
    /// </summary>
    private static PlayerControl instance;
    public GameObject DestyorObsEffectPrefab;
    public GameObject deathGonEffectPrefab;
    public GameObject BigWaterParticle;
    [HideInInspector]
    public int equipId;
    [HowinInspectorLabel("子弹发射点")]
    public Transform sendShotTrans;
    /// <summary>
    /// Resurrection invokes this once with clearObstacleDistance and then clears it, so subscribers
    /// must register again for each revival.
    /// </summary>
    public PlayerResurrectClearObstacle resurrectClearObstcleEvent;
    /// <summary>
    /// Lerp rate that UpdateLate uses to bleed currentSpeed toward zero while the tutorial waits
    /// for input.
    /// </summary>
    public float tutorialSpeed = 20f;
    public float respondTime = 0.5f;
    public float clearObstacleDistance = 100f;
    /// <summary>
    /// Last frame's position, used by UpdateRunTime to detect movement; Init and ResetPosition set
    /// it so that a jump in position does not count as distance.
    /// </summary>
    private Vector3 prePosition;

    [HideInInspector]
    public EnemyTrackInfo CurrentTrackInfo = new EnemyTrackInfo();
    /// <summary>
    /// Latched by initPlayer on the first Running or LevelComplete frame, so revive and shield
    /// counts are read only once.
    /// </summary>
    private bool isinit = false;

    #region 射击状态
    /// <summary>
    /// World rotation the model turns toward for a shot; it is reset to identity when the turn
    /// finishes, so the idle branch of Rotate eases the model back.
    /// </summary>
    private Quaternion mShootRotate = Quaternion.identity;
    private Quaternion mShootOrignRotate = Quaternion.identity;
    private Quaternion mShootTempRotate = Quaternion.identity;
    private bool isShoot = false;
    /// <summary>
    /// Shot-turn progress from 0 to 1, advanced at 10 per second, so the turn takes 0.1 s (6 frames
    /// at 60 fps).
    /// </summary>
    private float mShootDuration = 0;
    #endregion

    #region 转向状态
    /// <summary>
    /// Set to 1/time by StartFixedRotate, so mFixedRotateTime reaches 1 after time seconds;
    /// Quaternion.Lerp clamps t, so the parent then holds mFixedRotate.
    /// </summary>
    private float mFixedRotateSpeed;
    private float mFixedRotateTime;
    private Quaternion mFixedRotate = Quaternion.identity;
    private Quaternion mOrignRotate = Quaternion.identity;
    #endregion

    [HideInInspector]
    public bool EnableInput = true;

    /// <summary>
    /// Free revives left; initPlayer reads it and GameOver decrements it on each automatic revival.
    /// </summary>
    private int reliveCount;
    /// <summary>
    /// Checked by Update only outside Running and LevelComplete; while it is true, IfDeath
    /// accumulates DieTime.
    /// </summary>
    public bool IfDie = false;
    private float DieTime = 0;
    /// <summary>
    /// Seconds the player has spent continuously airborne off the spline while not flying or
    /// riding; grounding resets it.
    /// </summary>
    private float outRoadTime = 0;

    /// <summary>
    /// Decided once per death, on the first IfDeath frame, as reliveCount &gt; 0.
    /// </summary>
    private bool isAutoResurrect;
    /// <summary>
    /// Latch that makes IfDeath choose isAutoResurrect only once per death; Resurrection clears it.
    /// </summary>
    private bool isGameOver;

    /// <summary>
    /// Set by SetResurrectDistance and consumed by the next 掉落死亡 repositioning, which then raycasts
    /// at resurrectPosition instead of 30 units ahead.
    /// </summary>
    private bool isDeadTrigger;
    private Vector3 resurrectPosition;

    float runDis = 0;

    /// <summary>
    /// Records whether characterMoveToCamera has moved the player container, so OnResurrect can
    /// restore boatPos.
    /// </summary>
    bool isPushCam = false;
    Vector3 boatPos = Vector3.zero;

    /// <summary>
    /// Guards shiftSpeedSave so that overlapping track-change boosts save the normal shift speed
    /// and not an already boosted one.
    /// </summary>
    private bool isShiftBoost = false;
    private float shiftSpeedSave;

    public override void Awake()
    {
        base.Awake();
        instance = this;
    }

    public void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgradeEvent);
    }

    private void OnItemUpgradeEvent(object sender, GameEvent evt)
    {
    }

    /// <summary>
    /// Sets prePosition so the first UpdateRunTime does not count distance from an old position;
    /// the player's own transform is used when no bullet spawn point is assigned.
    /// </summary>
    public override void Init()
    {
        base.Init();
        prePosition = trans.position;
        if (sendShotTrans == null)
        {
            sendShotTrans = transform;
        }
    }

    public static PlayerControl Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("Player");
                if (go)
                    instance = go.GetComponent<PlayerControl>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Draws the fall-check ray in the Scene view, starting 1.5 units behind and 1 unit above the
    /// player and pointing down for fallDis.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3 pos = transform.position - transform.forward * 1.5f + transform.up;
        Gizmos.color = Color.red;
        Gizmos.DrawRay(pos, -transform.up * fallDis);
    }

    void OnDisable()
    {
        StopSpeedParticle();
    }

    /// <summary>
    /// Returns whether a relay is possible: the player can jump and layer 0 is not in the
    /// Resurrection state. When flag is false it only answers the question; when true it also
    /// starts the ship relay and RelayCoroutine.
    /// </summary>
    public bool PlayerRelay(bool flag)
    {
        if (running.canJump() && !characterModelCtrl.aniControl.animator.GetCurrentAnimatorStateInfo(0).IsName("Resurrection"))
        {
            if (flag)
            {
                shipsContrl.Relay(GameDataManager.getCurrentRoleIndex());
                StartCoroutine("RelayCoroutine");
            }
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Waits one frame, then dispatches the Resurrection animation and spawns the death effect
    /// under the player, destroying it after 2 s.
    /// </summary>
    IEnumerator RelayCoroutine()
    {
        yield return 1;
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Resurrection,0));

        var go = GameObject.Instantiate(deathGonEffectPrefab);
        go.transform.parent = this.trans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(90, -180, 0);
        GameObject.Destroy(go, 2);
    }


    public override void UpdateLate()
    {
		if (Master.GameState == GameState.Running || 
			Master.GameState == GameState.LevelComplete) 
		{

			// While the tutorial waits for input, speed decays by tutorialSpeed * deltaTime of the
			// remaining value each frame; for example, 20 * 0.016 = 0.32, so about a third is lost
			// per frame at 60 fps.
			if (tutorialManager.isTutorial && tutorialManager.isEnableInput) {
				currentSpeed = Mathf.Lerp (currentSpeed, 0, tutorialSpeed * Time.deltaTime);
			}

			if (characterState != null) {
				characterState.UpdateLate ();
			}
		}
    }

    /// <summary>
    /// Changes only the lane id, with no shift-speed boost, unlike MoveToTargetTrack.
    /// </summary>
    public override void changeTargetTrackId(int trackId)
    {
        character.trackId = trackId;
    }

    /// <summary>
    /// Ignores a request for the current lane; otherwise it sets the lane and boosts shiftSpeed to
    /// turnSpeed for 0.2 s.
    /// </summary>
    public override void MoveToTargetTrack(int targetTrackId, float turnSpeed = 15)
    {
        Logger.Info("MoveToTargetTrack:" + targetTrackId + ", " + character.trackId);
        if (targetTrackId == character.trackId) return;
        character.trackId = targetTrackId;
        StartCoroutine("doMoveToTargetTrack", turnSpeed);
    }

    /// <summary>
    /// Overlapping coroutines all restore the same saved speed, and the first one whose wait ends
    /// finishes the boost.
    /// </summary>
    IEnumerator doMoveToTargetTrack(float turnSpeed)
    {
        if (!isShiftBoost)
        {
            shiftSpeedSave = characterState.shiftSpeed;
            isShiftBoost = true;
        }
        characterState.shiftSpeed = turnSpeed;
        yield return new WaitForSeconds(0.2f);
        characterState.shiftSpeed = shiftSpeedSave;
        isShiftBoost = false;
    }


    void Update()
    {
		if (Master.GameState == GameState.Running || 
			Master.GameState == GameState.LevelComplete) 
		{
			if (!isinit) {
				initPlayer ();
			}

			// When standing at a fixed point, forward movement and the off-road check are
			// suspended, while rotation, track info, run stats and bullets still update.
			bool IsStand = FixedPointContainer.Instance != null && FixedPointContainer.Instance.IsStand;
			// Input is read only when all three control flags allow it; debug controls are read
			// only in the Windows editor.
			if (EnableInput && characterState.canControl && character.isCanControl) {
				HandleControls ();
				if (Application.platform == RuntimePlatform.WindowsEditor)
					HandleDebugControls ();
			}

			if (characterState != null) {
				if (!IsStand)
					characterState.Move ();
				Rotate ();
				characterState.UpdateTrackInfo (ref CurrentTrackInfo);

				// EnemyManager.DestoryAll runs on every frame the player is on ground that reports
				// end ground.
				if (CurrentTrackInfo.curGround != null
				&& CurrentTrackInfo.curGround.IsEndGroud ()) {
					EnemyManager.Instance.DestoryAll ();
				}
			}

			UpdateRunTime ();
			UpdateCharacterData ();

			if (BulletManager.instance != null) {
				BulletManager.instance.UpdateBullet ();
			}

			if (!IsStand)
				fixOutRoad ();
		} 
		else 
		{
		        // Any other state, such as a paused death, goes to the death timer.
		        IfDeath (IfDie);
		}
    }

    /// <summary>
    /// The parent eases from mOrignRotate to mFixedRotate over the fixed-rotate time. During a
    /// shot, the model's world rotation is interpolated component by component from the start
    /// rotation to the target. When progress reaches 1 the rotation equals the target, so the shot
    /// ends and the target is reset to identity. After that, the else branch eases the local
    /// rotation back at 10 * deltaTime per frame.
    /// </summary>
    void Rotate()
    {
        mFixedRotateTime += mFixedRotateSpeed * Time.deltaTime;
        characterModelCtrl.ParentTrans.localRotation = Quaternion.Lerp(mOrignRotate, mFixedRotate, mFixedRotateTime);
        if (isShoot)
        {
            mShootDuration += 10 * Time.deltaTime;
            if (mShootDuration > 1)
            {
                mShootDuration = 1;
            }

            mShootTempRotate.x = (1 - mShootDuration) * mShootOrignRotate.x + mShootDuration * mShootRotate.x;
            mShootTempRotate.y = (1 - mShootDuration) * mShootOrignRotate.y + mShootDuration * mShootRotate.y;
            mShootTempRotate.z = (1 - mShootDuration) * mShootOrignRotate.z + mShootDuration * mShootRotate.z;
            mShootTempRotate.w = (1 - mShootDuration) * mShootOrignRotate.w + mShootDuration * mShootRotate.w;
            characterModelCtrl.modelTrans.rotation = mShootTempRotate;
            if (characterModelCtrl.modelTrans.rotation == mShootRotate)
            {
                isShoot = false;
                mShootRotate = Quaternion.identity;
            }
        }
        else
        {
            characterModelCtrl.modelTrans.localRotation = Quaternion.Lerp(characterModelCtrl.modelTrans.localRotation, mShootRotate, 10 * Time.deltaTime);
        }
    }

    /// <summary>
    /// Write-only; the direction is flattened onto the XZ plane so the shot turn is a pure yaw, and
    /// the turn restarts from the model's current rotation.
    /// </summary>
    public Vector3 ShootDirection
    {
        set
        {
            mShootRotate = Quaternion.LookRotation(new Vector3(value.x, 0, value.z).normalized);
            isShoot = true;
            mShootDuration = 0;
            mShootOrignRotate = characterModelCtrl.modelTrans.rotation;
        }
    }

    /// <summary>
    /// Cancels any shot turn. For example, time 0.5 gives speed 2, so the parent reaches the target
    /// in 0.5 s; time 0 gives an infinite speed, which clamps straight to the target.
    /// </summary>
    public void StartFixedRotate(Quaternion target, float time)
    {
        isShoot = false;
        mShootRotate = Quaternion.identity;
        mFixedRotate = target;
        mFixedRotateSpeed = 1 / time;
        mFixedRotateTime = 0;
        mOrignRotate = characterModelCtrl.ParentTrans.localRotation;
    }

    /// <summary>
    /// Runs only when a BulletManager exists and the level has enemies. It picks the nearest enemy,
    /// measured from ParentTrans, that exists, can be shot and is not dead, and passes that enemy's
    /// screen position to BulletManager.EnemySelected.
    /// </summary>
    public void AutoShoot()
    {
        if (BulletManager.instance == null || !LevelModelManager.Instance.IsEnemyLevel()) return;
        EnemyBase nearestEnemy = EnemyManager.Instance.GetNearsetEnemy(characterModelCtrl.ParentTrans,
            enemy =>
            {
                return enemy != null && enemy.CanShoot() && !enemy.CheckDead();
            });
        if (nearestEnemy)
        {
            BulletManager.instance.EnemySelected(CameraFollow.Instance.cam.WorldToScreenPoint(nearestEnemy.transform.position));
        }
    }

    /// <summary>
    /// Applies only off the spline and when a CharacterController exists. After 10 continuous
    /// airborne seconds the player dies with 掉落死亡; endless mode then pauses and shows
    /// GameOverPanel, and level mode reports OnLevelFail.
    /// </summary>
    void fixOutRoad()
    {
        if (!IsSplineRun() && character.characterController)
        {
            if (!character.characterController.isGrounded && !character.isFly && !character.isRide)
            {
                outRoadTime += Time.deltaTime;
                if (outRoadTime >= 10)
                {
                    outRoadTime = 0;
                    if (Instance != null) Instance.OnDead(DeathType.掉落死亡);
                    if (!GameControl.instance.isLevelMode)
                    {
						Master.GameState = GameState.Pause;
                        GameRunUI.Hide();
                        UIManager.instance.ShowPanel("GameOverPanel");
                    }
                    else if (LevelModelManager.Instance != null)
                    {
                        LevelModelManager.Instance.OnLevelFail();
                    }
                }
            }
            else
                outRoadTime = 0;
        }
    }

    void UpdateCharacterData()
    {
        if (characterData != null)
            characterData.updateInfo();
    }

    /// <summary>
    /// In test mode this leaves reliveCount unchanged and equips no shield; otherwise it reads the
    /// role's free revives and equips its shields when there are more than 0.
    /// </summary>
    void initPlayer()
    {
        isinit = true;
        if(!Utils.IsTestMode())
        {
            reliveCount = RoleManager.instance.GetCurrentRoleAttrs ().CurrentReviveFreeTimes;
            int shildCount = RoleManager.instance.GetCurrentRoleAttrs ().CurrentShieldNum;
            if (shildCount > 0)
            {
                skillControl.EquipRoleShield (10, shildCount);
            }
        }
    }

    /// <summary>
    /// GameOver runs only after more than 1.5 s of death and not while paused. Each GameOver branch
    /// either sets the state back to Running through Resurrection or sets Pause, so it fires once
    /// per death.
    /// </summary>
    void IfDeath(bool enabled)
    {
        if(enabled)
        {
            if (!isGameOver)
            {
                isGameOver = true;
                isAutoResurrect = reliveCount > 0;
            }

            DieTime += Time.deltaTime;
            if (DieTime > 1.5f && Master.GameState != GameState.Pause)
            {
                GameOver();
            }
        }
    }

    /// <summary>
    /// Repositioning runs first because it needs deathType and the position at death. Next come the
    /// one-time obstacle clear, the effect, the optional count, health, the event, and restored
    /// control. Clearing the death flags and setting Running last stops IfDeath from firing again.
    /// </summary>
    [ContextMenu("Resurrection")]
    public void Resurrection(bool isAddResurrectCount = true)
    {
        resurrectResetPosition();

        if (resurrectClearObstcleEvent != null)
        {
            resurrectClearObstcleEvent(clearObstacleDistance);
            resurrectClearObstcleEvent = null;
        }

        var go = GameObject.Instantiate(deathGonEffectPrefab);
        go.transform.parent = this.trans;
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = new Vector3(90, -180, 0);
        GameObject.Destroy(go, 2);

        if (isAddResurrectCount)
        {
            // The 复活次数 count is what GameOver compares against 20 in endless mode.
            GameDataManager.addVal(G_DataType.复活次数, 1);
        }

        character.healthy.gameObject.SetActive(true);
        character.healthy.Resurrection();

        GameEventDispatcher.dispatcherEvent(this, new CharacterResurrectionEvent());

        character.isCanShift = true;
        characterState.canControl = true;
        character.isRide = false;

        IfDie = false;
        isGameOver = false;
        DieTime = 0;
        Master.GameState = GameState.Running;
        if (MusicManager.instance != null) MusicManager.instance.PlayResurrect();
    }

    /// <summary>
    /// Acts only for 掉落死亡. It projects the position onto the track line, then raycasts down onto
    /// the Ground layer from 100 units above, either at the dead-trigger point or 30 units ahead
    /// along the track, and lands 3 units above the hit.
    /// </summary>
    void resurrectResetPosition()
    {
        Logger.Info(deathType.ToString());
        if (deathType == DeathType.掉落死亡)
        {
            TrackInfo track = character.GetMoveDirection(trans.position);
            Vector3 dir = Vector3.zero;
            if (track.direct != Vector3.zero)
            {
                dir = track.direct.normalized;
            }
            Vector3 dirN = dir;
            Vector3 posStart = trans.position;
            Vector3 p = track.start;
            Vector3 targetPos = p + dirN * Vector3.Dot(posStart - p, dirN);
            if (isDeadTrigger)
            {
                isDeadTrigger = false;
                RaycastHit hit;
                if (Physics.Raycast(resurrectPosition + Vector3.up * 100, -Vector3.up, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
                {
                    targetPos = hit.point + Vector3.up * 3;
                }
            }
            else
            {
                RaycastHit hit;
                if (Physics.Raycast(trans.position + dir * 30 + Vector3.up * 100, -Vector3.up, out hit, 1000, 1 << LayerMask.NameToLayer("Ground")))
                {
                    targetPos = hit.point + Vector3.up * 3;
                }
            }
            Logger.Info("targetPos:" + targetPos);
            trans.position = targetPos;
            float x = trans.position.x - trans.InverseTransformPoint(track.start).x;
            Vector3 dTmp = trans.position - track.start;
            Vector3 dirTmp = new Vector3(track.direct.x, 0, track.direct.z);
           
            dTmp.y = 0;
            // The sign depends on which side of the track line the player is on; the sine of the
            // angle to the flattened track direction turns the distance from the track start into
            // a perpendicular offset.
            float flag = Vector3.Cross(dTmp, track.direct).y > 0 ? -1 : 1;
            x = dTmp.magnitude * Mathf.Sin(Vector3.Angle(dTmp, dirTmp) * Mathf.PI / 180f) * flag;    
            // Truncates the offset divided by half the road width and clamps the result to -1..1;
            // for example, with roadWidth 6, offset 4.5 gives 1.5, so lane 1; offset 2 gives lane
            // 0; offset -7 gives -2, clamped to -1.
            int trackId = (int)(x / (Instance.roadWidth * 0.5f));
            character.trackId = Mathf.Clamp(trackId, -1, 1);
        }
    }

    /// <summary>
    /// Stores the trigger's revive point; the next 掉落死亡 repositioning uses it once.
    /// </summary>
    public void SetResurrectDistance(DeadTrigger trigger)
    {
        isDeadTrigger = true;
        resurrectPosition = trigger.GetResurrectPosition();
    }

    bool isCanGoOn()
    {
        return characterData.isCanGoOnWhenDied();
    }

    /// <summary>
    /// Tried in order: automatic revive using one free revive, characterData's continue rule,
    /// tutorial revival, and only then failure handling.
    /// </summary>
    void GameOver()
    {
        Logger.Info("GameOver");
        if (isAutoResurrect)
        {
            reliveCount--;
            Resurrection(true);
        }
        else if (isCanGoOn())
        {
            Resurrection(false);
        }
        else if (TutorialManager.instance != null && TutorialManager.instance.isTutorial)
        {
            Resurrection(false);
        }
        else
        {
            Master.GameState = GameState.Pause;
            // In endless mode, 20 or more revives in the run go straight to GameOverPanel;
            // otherwise level mode reports OnPlayerDie and endless mode shows a push page. If
            // UIManager is null, the game stays paused with no UI.
            if (!GameControl.instance.isLevelMode && (GameDataManager.getVali(G_DataType.复活次数) >= 20))
            {
                GameRunUI.Hide();
                UIManager.instance.ShowPanel("GameOverPanel");
            }
            else
            {
                if (UIManager.instance != null)
                {
                    if (GameControl.instance.isLevelMode)
                    {
                        LevelModelManager.Instance.OnPlayerDie();
                    }
                    else
                    {
                        PushUI.Show(PushPageType.体力推送, PushType.游戏失败, RoleManager.instance.curRoleID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Skipped entirely during the tutorial. Distance counts only when the player moved more than
    /// about 0.032 units, the square root of 0.001. The step is deltaTime * speed truncated to two
    /// decimals; for example, 0.0167 * 15 = 0.2505 becomes 0.25, and score grows by the same
    /// amount.
    /// </summary>
    void UpdateRunTime()
    {
        if (TutorialManager.instance != null)
        {
            if (TutorialManager.instance.isTutorial) return;
        }
        DynamicData.RunTime += Time.deltaTime;
        //物体移动到达一定速度才有距离计算
        if ((trans.position - prePosition).sqrMagnitude > 0.001f)
        {
            runDis = (int)(Time.deltaTime * speed * 100f) / 100f;
        }
        else
        {
            runDis = 0;
        }
        DynamicData.RunDistance += runDis;
        DynamicData.RunScore += runDis;
        prePosition = trans.position;
    }

    /// <summary>
    /// Sets both positions so the move is not counted as run distance.
    /// </summary>
    public void ResetPosition(Vector3 pos)
    {
        prePosition = trans.position = pos;
    }

    /// <summary>
    /// Jump, roll and turn actions are ignored while rowing, flying or falling; turn events carry 1
    /// when turning back.
    /// </summary>
    public override void OnJump()
    {
        if (isRowing || character.isFly || character.isFall) return;
        if (MusicManager.instance != null) MusicManager.instance.PlayJump();
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump,0));
    }

    public override void OnRoll()
    {
        if (isRowing || character.isFly || character.isFall) return;
        if (MusicManager.instance != null) MusicManager.instance.PlaySlide();
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll,0));
    }

    public override void OnTurnLeft(bool isTurnBack)
    {
        if (isRowing || character.isFly || character.isFall) return;
        if (MusicManager.instance != null) MusicManager.instance.PlayShift();
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, isTurnBack ? 1 : 0));
    }

    public override void OnTurnRight(bool isTurnBack)
    {
        if (isRowing || character.isFly || character.isFall) return;
        if (MusicManager.instance != null) MusicManager.instance.PlayShift();
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, isTurnBack ? 1 : 0));
    }

    public override void OnBounceJump()
    {
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump,0));
    }

    public override void OnGround()
    {
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground,0));
    }

    /// <summary>
    /// Only rowing suppresses the hurt reaction.
    /// </summary>
    public override void OnHurt()
    {
        if (isRowing) return;
        if (MusicManager.instance != null) MusicManager.instance.PlayHurt();
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt,0));
    }

    /// <summary>
    /// The event parameter is 1 when the character is already falling.
    /// </summary>
    public override void OnFall()
    {
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall,character.isFall?1:0));
    }

    /// <summary>
    /// deathType is stored before the death animation so that a later Resurrection knows whether to
    /// reposition.
    /// </summary>
    public override void OnDead(DeathType _deathType = DeathType.普通陆地死亡)
    {
        if (MusicManager.instance != null) MusicManager.instance.PlayerSound(MusicType.Dead);
        deathType = _deathType;
        playerDead();
    }

    void playerDead()
    {
        // Random.Range with int arguments returns 0 or 1, which picks between two death
        // animations.
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead,UnityEngine.Random.Range(0,2)));
    }

    /// <summary>
    /// Saves the container's local position in boatPos before moving it, so characterMoveOutCamera
    /// can put it back.
    /// </summary>
    void characterMoveToCamera()
    {
        Logger.Info("characterMoveToCamera");
        isPushCam = true;
        boatPos = shipsContrl.PlayerContainer.transform.localPosition;
        shipsContrl.PlayerContainer.transform.localPosition = new Vector3(-0.2515755f, 3.108061f, -5.742645f);
    }

    void characterMoveOutCamera()
    {
        Logger.Info("characterMoveOutCamera");
        isPushCam = false;
        shipsContrl.PlayerContainer.transform.localPosition = boatPos;
    }

    /// <summary>
    /// The resurrection animation receives the current Healthy value, and all enemies are killed.
    /// </summary>
    public override void OnResurrect()
    {
        base.OnResurrect();
        Logger.Warning("OnResurrect");
        if (isPushCam)
        {
            characterMoveOutCamera();
        }
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Resurrection, Healthy.instance.HealthyValue));
        EnemyManager.Instance.KillAll();
    }

    /// <summary>
    /// A destruction that does not hurt the player scores a 毁灭者 combo. The effect is skipped on low
    /// quality; otherwise it spawns under the main camera, shifted 0.5 on x per track id, and lasts
    /// 0.7 s.
    /// </summary>
    public override void OnDestroyObstacle(bool isHurt,bool isEffect,int trackId)
    {
        if (!isHurt)
        {
            characterData.onGotComboObj(ComboType.毁灭者);
        }
        if (QualityManager.isLow) return;

        if (DestyorObsEffectPrefab != null&&isEffect)
        {
            GameObject go = GameObject.Instantiate(DestyorObsEffectPrefab);
            go.transform.parent = Camera.main.transform;
            go.transform.localPosition = new Vector3(0.02371121f + 0.5f * trackId, -0.2133656f, 2.079678f);
            GameObject.Destroy(go, 0.7f);
        }
    }
}
/// <summary>
/// Per-character run data: the combo count resets after comboCD seconds without a new combo, and
/// debuffs tick each update.
/// </summary>
[Serializable]
public class PlayerDate
{
    public CharacterControl character;

    public bool isHavePet = false;
    public bool isTakePet = false;

    public ObstacleDebuffInfo debuffInfo = new ObstacleDebuffInfo();
    public bool isTakeDriver = false;//船长
    public bool isDriving = false;

    public BuffPropInfo buffInfo = null;

    public bool isBuffProtect = false;

    public int comboCount = 0;
    public float comboCD = 3f;
    private int useShieldCount = 0;
    float lastComboTime = 0;
    int prevComboScore = 0;
    int curComboScore = 0;

    public void onStartGame()
    {
        comboCount = 0;
        useShieldCount = 0;
    }

    public void updateInfo()
    {
        // The countdown is refreshed to comboCD by each combo, so the chain ends 3 s after the
        // last combo by default.
        lastComboTime -= Time.deltaTime;
        if (lastComboTime <= 0 && comboCount > 0)
        {
            lastComboTime = 0;
            comboCount = 0;
        }

        debuffInfo.Update(Time.deltaTime);
    }

    /// <summary>
    /// Each combo scores the sum of the previous two gains, capped at 1000. The sequence is 100,
    /// 200, 300, 500, 800, then 1300 capped to 1000, and 1000 for each combo after that.
    /// </summary>
    public void onGotComboObj(ComboType type)
    {
        lastComboTime = comboCD;
        comboCount++;
        if (comboCount == 1)
        {
            prevComboScore = 0;
            curComboScore = 100;
        }
        int gain = prevComboScore + curComboScore;
        prevComboScore = curComboScore;
        if (gain > 1000) gain = 1000;
        curComboScore = gain;
        DynamicData.RunScore += gain;
    }

    /// <summary>
    /// Clears any buff and binds the debuff tracker to the given character.
    /// </summary>
    public void init(CharacterControl chracter)
    {
        buffInfo = null;
        character = chracter;

        debuffInfo.Init(false);
        debuffInfo.SetCharacterControl(character);
    }

    /// <summary>
    /// Returns false only while the protect buff is active.
    /// </summary>
    public bool canHitBuyOtherCharacter()
    {
        if (isBuffProtect)
            return false;
        return true;
    }

    /// <summary>
    /// Returns false.
    /// </summary>
    public bool isCanGoOnWhenDied()
    {
        return false;
    }
}
