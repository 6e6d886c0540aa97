/*
 * Drives one character model's animations from game events. init binds the model to a
 * CharacterControl, or to the player singleton if none is given. It then finds the model child,
 * adds an AnimatorControl to it and initialises that with normalControl. Start subscribes three
 * event handlers and OnDestroy removes them. Each handler ignores events from other characters and
 * calls the matching AnimatorControl play method. Update runs only while the game is running: it
 * feeds the character's speed to the animator and every changeRunAniTime seconds may switch the
 * run variant at random.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色的模型 动画相关的逻辑等等
/// </summary>
public class PlayerModelController : MonoBehaviour
{
    /// <summary>
    /// The character this model belongs to; event handlers compare the event sender against it and
    /// ignore every other character.
    /// </summary>
    [HideInInspector]
	public CharacterControl charactorCtrl=null;
	/// <summary>
	/// 角色模型对象，用于显示和编辑模型大小
	/// </summary>
	public Transform modelTrans = null;
	/// <summary>
	/// Filled by init from transform.parent.
	/// </summary>
	[HideInInspector]
	public Transform ParentTrans = null;
	public RuntimeAnimatorController normalControl = null;
	public float upHeight=0;
	/// <summary>
	/// 动画控制
	/// </summary>
	[HideInInspector]
	public AnimatorControl aniControl = null;

    /// <summary>
    /// Seconds between random run-variant rolls in Update.
    /// </summary>
    public float changeRunAniTime = 5f;
    /// <summary>
    /// A roll goes ahead when Random.Range(0, 100) is at most this value, so 60 lets 61 of the 100
    /// outcomes (0 to 60) through.
    /// </summary>
    public int changeRunAniProb = 60;

    /// <summary>
    /// Accumulates frame time and is reset to 0 on each roll, whether or not the variant then
    /// changes.
    /// </summary>
    private float tempT = 0;

    /// <summary>
    /// Call before any event arrives, since the handlers use aniControl, which is created here.
    /// isDirKey is set on the player singleton whichever character is bound, and is true only when
    /// a LevelModelManager exists and its level type is not Enemy.
    /// </summary>
    public void init(CharacterControl _charactorCtrl = null, bool isNpc = false)
    {
        charactorCtrl = _charactorCtrl;
        if (charactorCtrl == null)
            charactorCtrl = PlayerControl.Instance;
        getAnimatorCtrl();
        ParentTrans = transform.parent;
        PlayerControl.Instance.isDirKey = LevelModelManager.Instance != null && LevelModelManager.Instance.type != LevelType.Enemy;
    }

    /// <summary>
    /// Switches back to normalControl only when another controller is active, and then also resets
    /// the model's local position to zero. In both cases it restarts the run animation for the
    /// current level type.
    /// </summary>
    public void SetNormalController()
    {
        if (aniControl.animator.runtimeAnimatorController != normalControl)
        {
            aniControl.animator.runtimeAnimatorController = normalControl;
            modelTrans.localPosition = Vector3.zero;
            aniControl.playRun(GetRunType());
        
        }
        else
        {
            aniControl.playRun(GetRunType());
       
        }
    }
	
    /// <summary>
    /// The role id is not used; this only runs the animator lookup and setup.
    /// </summary>
    public void Init(int _roleId)
    {	
		getAnimatorCtrl();
    }
	
	/// <summary>
	/// When modelTrans is not assigned in the inspector, the first child is used. A new
	/// AnimatorControl is added only when none is held yet, but AutoFit runs every time and
	/// re-initialises it with normalControl.
	/// </summary>
	private void getAnimatorCtrl()
	{
        if (aniControl == null)
        {
            if (modelTrans == null)
            {
                if (transform.childCount > 0)
                {
                    if (modelTrans == null)
                        modelTrans = transform.GetChild(0);
                    if (modelTrans == null)
                        modelTrans = transform.FindChild("PlayerModel");
                }
            }
            aniControl = modelTrans.gameObject.AddComponent<AnimatorControl>();
            if (aniControl == null)
            {
                HowinLog.Error("AnimatorControl aniControl is null");
            }
        }
        AutoFit();
	}

    public void AutoFit()
    {
        if (aniControl != null)
        {
            aniControl.Init(normalControl);
        }
    }
	
    public void PlaySelectAnima()
    {
        ZPStudio.Logger.Info("PlaySelectAnima__Role:");
    }

    public void PlayUpgradeAnima()
    {
        ZPStudio.Logger.Info("PlayUpgradeAnima__Role:");
    }
	
	public void playIdleAni(int aniId)
    {
       aniControl.playIdle(aniId);
    }

    /// <summary>
    /// The integer Random.Range(1, 3) returns 1 or 2, so one of two failure animations is picked.
    /// </summary>
    public void PlayRoleFailAnim()
    {
        aniControl.playMissionFailed(UnityEngine.Random.Range(1, 3));
    }

    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", onAnimatorEvent);
        GameEventDispatcher.removeListener("BALANCE_CHANGE_EVT", OnBalanceChangeHandle);
        GameEventDispatcher.removeListener("CHARACTER_SCOFF_EVT", OnCharacterScoffEventHandle);
    }

    void Start()
    {
        GameEventDispatcher.addListener("Player_Animator_Evt", onAnimatorEvent);

        GameEventDispatcher.addListener("BALANCE_CHANGE_EVT", OnBalanceChangeHandle);

        GameEventDispatcher.addListener("CHARACTER_SCOFF_EVT", OnCharacterScoffEventHandle);
    }

    /// <summary>
    /// Plays the scoff animation only for the character named in the event.
    /// </summary>
    public void OnCharacterScoffEventHandle(object obj, GameEvent gameEvent)
    {
        CharacterControl cc = (gameEvent as CharacterScoffEvent).characterCtrl;
        if (cc != charactorCtrl)
            return;
        aniControl.playScoff();
    }

    /// <summary>
    /// Passes the event's isBalance flag on to the animator, again only for this character.
    /// </summary>
    public void OnBalanceChangeHandle(object obj, GameEvent evt)
    {
        if ((evt as BalanceChangeEvent).characterCtrl != charactorCtrl)
            return;
        aniControl.playBalance((evt as BalanceChangeEvent).isBalance);
    }

    

    public void onAnimatorEvent(object obj, GameEvent evt)
    {
        // A null sender with Role_Idle acts as a broadcast, so every model plays the idle given by
        // param. Other event types with a null sender fall through to the sender check and are
        // ignored.
        if (obj == null)
        {
            if ((evt as AnimatorEvent).eventType == AnimatorEventType.Role_Idle)
            {
                aniControl.playIdle((evt as AnimatorEvent).param);
                return;
            }
        }
        if (obj != charactorCtrl)
            return;
        AnimatorEvent aniEvt = evt as AnimatorEvent;
        if (aniEvt == null)
            return;
        if (aniControl == null)
            return;
        switch (aniEvt.eventType)
        {
            case AnimatorEventType.HighJump:
                aniControl.playHighJump();
                break;
            case AnimatorEventType.Fall_To_Ground:
                aniControl.playFallToGround();
                break;
            case AnimatorEventType.Rise_To_Air:           
                aniControl.playRiseToAir();
                break;
            case AnimatorEventType.Jump:
                aniControl.playJump();
                break;
            case AnimatorEventType.Roll:
                aniControl.playRoll();
                break;
            case AnimatorEventType.Turn_Left:
                // A turn with param 1 is dropped while the character is flying; other param values
                // always play.
                if(aniEvt.param==1)
                {
                    if (charactorCtrl.character.isFly)
                        return;
                }
                aniControl.playTurnLeft(aniEvt.param);
                break;
            case AnimatorEventType.Turn_Right:
                if (aniEvt.param == 1)
                {
                    if (charactorCtrl.character.isFly)
                        return;
                }
                aniControl.playTurnRight(aniEvt.param);
                break;
            case AnimatorEventType.Hurt:
                aniControl.playHurt();
                break;
            case AnimatorEventType.Dead:
                aniControl.playDead(aniEvt.param);
                break;
            case AnimatorEventType.Resurrection:
                aniControl.playResurrection(aniEvt.param);
                break;
            // Use_Skill is handled but does nothing.
            case AnimatorEventType.Use_Skill:
                break;
            case AnimatorEventType.Mission_Success:
                aniControl.playMissionSuccess(aniEvt.param);
                break;
            case AnimatorEventType.Mission_Failed:
                aniControl.playMissionFailed(aniEvt.param);
                break;
            case AnimatorEventType.Throw_Obj:
                aniControl.playThrowObj();
                break;
            case AnimatorEventType.Prop_Hited:
                aniControl.playHitedByProp(aniEvt.param);
                break;
            case AnimatorEventType.Prop_Buff_Over:
                aniControl.playBuffOver();
                break;
            case AnimatorEventType.OpenTresure:
                aniControl.playOpenTresure();
                break;
            case AnimatorEventType.Run:
                aniControl.playRun(GetRunType());
                break;
            case AnimatorEventType.Fall:
                // param 1 means true and any other value means false.
                aniControl.playFall(aniEvt.param == 1 ? true : false);
                break;
            case AnimatorEventType.Skill:
                aniControl.playSkill();
                break;
            case AnimatorEventType.Shoot:
                aniControl.playGunShoot(aniEvt.param);
                break;
            case AnimatorEventType.ChangeGun:
                aniControl.playChangeGun();
                break;
        }
    }

    /// <summary>
    /// Returns 1 in enemy levels and 0 otherwise. A missing LevelModelManager counts as false
    /// through Unity's object test, so the result is then 0.
    /// </summary>
    public int GetRunType()
    {
        if (LevelModelManager.Instance && LevelModelManager.Instance.IsEnemyLevel())
        {
            return 1;
        }
        else
            return 0;
    }

    public void playGunShoot(int id)
    {
        aniControl.playGunShoot(id);
    }

    /// <summary>
    /// Plays the state by name on the main animator and, when one exists, on the ride animator.
    /// This skips playRun and GetRunType.
    /// </summary>
    public void PlayRun()
    {
        aniControl.animator.Play("Run_Ani_Normal");
        if (aniControl.rideAnimator != null)
        {
            aniControl.rideAnimator.Play("Run_Ani_Normal");
        }
    }

    void Update()
    {
        if (Master.GameState != GameState.Running) return;

        // The speed is floored to an int before it is passed on, so 12.7 becomes 12.
        if (charactorCtrl != null)
            aniControl.onSpeedChange(Mathf.FloorToInt(charactorCtrl.currentSpeed));
            
        tempT += Time.deltaTime;
        if (tempT >= changeRunAniTime)
        {
            tempT = 0;
            int prob = UnityEngine.Random.Range(0, 100);
            if (prob > changeRunAniProb)
                return;

            int aniType = UnityEngine.Random.Range(1, 4);//取值为1-3
            // The run variant changes only while WaitToChangeKind equals CurrentKind.
            if (aniControl != null && BulletCreateUtils.Instance.WaitToChangeKind == BulletCreateUtils.Instance.CurrentKind)
                aniControl.changeRunAni(aniType);
        }
    }
}

/// <summary>
/// 多个相同的动画循环，使其不产生同步性
/// </summary>
public class PlayRandomAniFrame : MonoBehaviour
{

	/// <summary>
	/// Starts the clip at a random point so copies of the same looping animation do not move in
	/// step. For example, 0.25 on a 4-second clip starts it at 1 second.
	/// </summary>
	void OnEnable()
	{
		Animation ani = GetComponentInChildren<Animation>();
		string aniName = ani.clip.name;
		ani[aniName].time = UnityEngine.Random.Range(0f, 1f) * ani[aniName].length;	
		ani.Play(aniName);
	}

}
