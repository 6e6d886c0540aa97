/*
 * Turns character events from GameEventDispatcher into calls on the character controllers, the
 * PlayerControl singleton, the Master game state and the music manager. Awake subscribes one
 * handler per event name and OnDestroy removes the same name and handler pairs. Each handler casts
 * the GameEvent to its concrete event class, so a sender must post the matching class under each
 * name. The obstacle handler ranks protections in order: invincible-like states, then shield, then
 * the character data check, then damage. CharacterGetObstacleEvent, defined at the end, carries
 * the collider, the controller, a hit type and a track id.
 */
using UnityEngine;
using DG.Tweening;

public class CharacterEventReceiver : MonoBehaviour
{
    public void Awake()
    {
        // Each name registered here has a matching removeListener in OnDestroy with the same
        // handler, so a handler added here must also be removed there.
        GameEventDispatcher.addListener("CHARACTER_STATE_CHANGE_EVT", OnCharacterStateChange);
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", OnCharacterAcc);
        GameEventDispatcher.addListener("CHARACTER_BOUNCE_EVT", OnCharacterBounce);
        GameEventDispatcher.addListener(CharacterGetObstacleEvent.Name, OnCharacterGetObstacle);
        GameEventDispatcher.addListener("CHARACTER_DIE_EVT", OnCharacterDie);
        GameEventDispatcher.addListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
        GameEventDispatcher.addListener("CHARACTER_GET_HURT_EVT", OnCharacterHurt);
        GameEventDispatcher.addListener("CHARACTER_GET_DEATH_EVT", OnCharacterDeath);
        GameEventDispatcher.addListener("CHARACTER_CHNAGE_TRACK_EVT", OnCharacterChangeTrackHandle);
        GameEventDispatcher.addListener(CharacterGetPropEvent.Name, OnCharacterGetProp);
    }

    public void OnDestroy()
    {
        GameEventDispatcher.removeListener("CHARACTER_STATE_CHANGE_EVT", OnCharacterStateChange);
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", OnCharacterAcc);
        GameEventDispatcher.removeListener("CHARACTER_BOUNCE_EVT", OnCharacterBounce);
        GameEventDispatcher.removeListener(CharacterGetObstacleEvent.Name, OnCharacterGetObstacle);
        GameEventDispatcher.removeListener("CHARACTER_DIE_EVT", OnCharacterDie);
        GameEventDispatcher.removeListener("CHARACTER_RESURRECTION_EVT", OnResurrection);
        GameEventDispatcher.removeListener("CHARACTER_GET_HURT_EVT", OnCharacterHurt);
        GameEventDispatcher.removeListener("CHARACTER_GET_DEATH_EVT", OnCharacterDeath);
        GameEventDispatcher.removeListener("CHARACTER_CHNAGE_TRACK_EVT", OnCharacterChangeTrackHandle);
        GameEventDispatcher.removeListener(CharacterGetPropEvent.Name, OnCharacterGetProp);
    }

    #region 角色死亡
    public void OnCharacterDeath(object obj, GameEvent gameEvent)
    {
        // The `as` cast gives null for any other event class, and reading deathType then throws,
        // so this name must carry a CharacterGetDeathEvent.
        PlayerControl.Instance.character.healthy.SetDead((gameEvent as CharacterGetDeathEvent).deathType);
    }
    #endregion

    #region 角色状态改变
    public void OnCharacterChangeTrackHandle(object obj, GameEvent gameEvent)
    {
        Roadster.CharacterControl characterCtrl = (gameEvent as CharacterChangeTrackEvent).characterCtrl;
        // The controller in the event may be null; then the track change is skipped.
        if (characterCtrl != null)
        {
            characterCtrl.MoveToTargetTrack((gameEvent as CharacterChangeTrackEvent).targetTrackId, 15.0f);
        }
    }

    public void OnCharacterStateChange(object obj, GameEvent gameEvent)
    {
        Roadster.CharacterControl playerControl = (gameEvent as CharacterStateChangeEvent).playerControl;

        // Running resets its state only when it is not already active, so a repeated Running event
        // keeps the run as it is. SplineRun and PathRun reset on every event, and both set
        // GameMode.SplineRun.
        switch ((gameEvent as CharacterStateChangeEvent).characterStateType)
        {
            case CharacterStateType.Running:
                if (playerControl.characterState != playerControl.running)
                {
                    playerControl.running.Reset();
                    playerControl.characterState = playerControl.running;

                    Master.gameMode = GameMode.NormalRun;
                }
                break;

            case CharacterStateType.SplineRun:
                // The spline comes from the sender, so this case needs obj to be a GroundManager.
                playerControl.splineRun.Reset((obj as GroundManager).spline);
                playerControl.characterState = playerControl.splineRun;
                Master.gameMode = GameMode.SplineRun;
                break;
            case CharacterStateType.PathRun:
                playerControl.pathRun.Reset();
                playerControl.characterState = playerControl.pathRun;
                Master.gameMode = GameMode.SplineRun;
                break;
        }
        // The flag is set after every event, even for a type the switch does not handle or a
        // Running event that changed nothing.
        playerControl.changeCharacterState = true;
    }
    #endregion

    #region 角色瞬间加速
    public void OnCharacterAcc(object obj, GameEvent evt)
    {
        // Speed-up events are ignored once the level is complete.
        if (Master.GameState == GameState.LevelComplete) //播放过场动画了
            return;
        CharacterAccEvent character = (CharacterAccEvent)evt;
        // Only a start request acts; an event with isAcc false does nothing.
        if (character.isAcc == true)
        {
            //开启加速效果
            character.characterCtrl.characterState.StartAcc(character.accTime, character.recorder, character.speedUp);
        }
        else
        {
            //结束加速效果
        }
    }
    #endregion

    #region 角色反弹
    public void OnCharacterBounce(object obj, GameEvent evt)
    {
        CharacterBounceEvent bounceEvent = (CharacterBounceEvent)evt;
        // The bounce is passed to whichever state is active on the controller named in the event.
        bounceEvent.playerControl.characterState.BounceToPosition(bounceEvent.startPos, bounceEvent.target, bounceEvent.speedX,
            bounceEvent.gravity, bounceEvent.recorder);

    }
    #endregion

    #region 角色死亡
    public void OnCharacterDie(object obj, GameEvent gameEvent)
    {
        // The global state and the player's death flag are set before the sound, and they are set
        // even when no MusicManager instance exists.
        Master.GameState = GameState.Die;
        PlayerControl.Instance.IfDie = true;
        {
            if (MusicManager.instance != null)
            {
                MusicManager.instance.PauseBGM();
                MusicManager.instance.PlayDie();
            }
        }
    }
    #endregion

    #region 角色复活
    public void OnResurrection(object obj, GameEvent gameEvent)
    {
        // Does nothing if no PlayerControl instance exists.
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.OnResurrect();
    }
    #endregion



    #region 角色获得道具
    /// <summary>
    /// A magnet turns the runner's magnet on for the prop's time.
    /// </summary>
    public void OnCharacterGetProp(object obj, GameEvent gameEvent)
    {
        CharacterGetPropEvent propEvent = gameEvent as CharacterGetPropEvent;
        PlayerFlags flags = propEvent.characterCtrl.flags;
        // Magnet is the only prop handled; other prop types, or a controller without flags, change
        // nothing.
        if (propEvent.propType == PropSpawnType.Magnet && flags != null)
        {
            flags.isMagnet = true;
            // The delegate captures this runner's flags, so the later reset clears the magnet on
            // the same runner that picked it up.
            BackgroundWorker.Instance.Play(propEvent.duration, delegate() { flags.isMagnet = false; });
        }
    }
    #endregion

    #region 角色受伤
    public void OnCharacterHurt(object obj, GameEvent gameEvent)
    {
        // Acts on the PlayerControl singleton's character; the event's content is not read.
        Character character = PlayerControl.Instance.character;

        if (character.isInvicinble)
        {
            return;
        }

        else if (character.isShield)
        {
            // A shield absorbs the hit and loses one charge; the shield object is removed only
            // once the count reaches zero or below.
            if (character.ReduceShieldCount() <= 0)
            {
                PlayerControl.Instance.skillControl.DestroyShield();
            }
        }

        else if (character.healthy.HasHit(2f))
        {
            // HasHit(2f) gates the damage. After a counted hit, zero or less health means death,
            // and otherwise the hurt reaction plays.
            if (character.healthy.HealthyValue <= 0)
                PlayerControl.Instance.OnDead(DeathType.普通陆地死亡);
            else
                PlayerControl.Instance.OnHurt();
        }
    }
    #endregion

    #region 角色撞击障碍和被撞
    public void OnCharacterGetObstacle(object obj, GameEvent evt)
    {
        // Collisions count only while the game is running.
        if (Master.GameState != GameState.Running) return;
        CharacterControl player = (evt as CharacterGetObstacleEvent).playerControl;
        int type = (evt as CharacterGetObstacleEvent).type;
        int trackId = (evt as CharacterGetObstacleEvent).trackId;

        Character character = player.character;

        // In these states the runner takes no damage. An ObstacleComponent is sent flying, and any
        // other collider does nothing.
        if (character.isInvicinble || character.isDriverTiger ||
            character.isShipFire || character.isShipEat || Master.GameState == GameState.LevelComplete) //无敌的状态
        {
            if (obj is ObstacleComponent)
            {
                if (player)
                {
                    player.OnDestroyObstacle(false, false, trackId);
                }
                (obj as ObstacleComponent).OnHitFly();
            }
        }
        else if (character.isShield)
        {
            // While shield charges remain, neither the runner nor the obstacle is affected. The
            // last charge removes the shield, gives 1.5 seconds of invincibility and destroys an
            // ObstacleComponent.
            if (character.ReduceShieldCount() <= 0)
            {
                player.skillControl.DestroyShield();

                //撞击无敌
                character.healthy.SetInvincible(1.5f, true);
                if (obj is ObstacleComponent)
                {
                    if (player)
                        player.OnDestroyObstacle(false, true, trackId);
                    (obj as ObstacleComponent).OnDestroy();
                }
            }
        }
        else if (player.characterData != null && !player.characterData.canHitBuyOtherCharacter())
        {
            if (obj is ObstacleComponent)
            {
                player.OnDestroyObstacle(true, true, trackId);
                (obj as ObstacleComponent).OnDestroy();
            }
        }
        else if (character.healthy != null)
        {
            // A ConflagrationColider kills at once: health is set to 0 without the HasHit check.
            if (type == (int)HitType.ConflagrationColider)
            {
                if (player.IsPlayer())
                    CameraFollow.Instance.ShakeCamera();
                character.healthy.HealthyValue = 0;
                player.OnDead(DeathType.普通陆地死亡);
            }

            else
            {
                // Other hit types go through the same HasHit(2f) gate as OnCharacterHurt, and the
                // runner dies or is hurt from its remaining health.
                if(character.healthy.HasHit(2f))
                {
                    if (player.IsPlayer())
                        CameraFollow.Instance.ShakeCamera();
                    if (character.healthy.HealthyValue <= 0)
                        player.OnDead(DeathType.普通陆地死亡);
                    else
                        player.OnHurt();
                }
            }

            // After damage, a Colider hit also destroys an ObstacleComponent. An Enemy is only
            // reported to the controller and is not destroyed here, and other hit types leave the
            // collider in place.
            if (type == (int)HitType.Colider)
            {
                if (obj is ObstacleComponent)
                {
                    if (player)
                        player.OnDestroyObstacle(true, true, trackId);
                    (obj as ObstacleComponent).OnDestroy();
                }
                else if (obj is Enemy)
                {
                    if (player)
                        player.OnDestroyObstacle(false, true, trackId);
                }
            }
        }

    }
    #endregion
}

/// <summary>
/// Event posted when a controller touches a collider. type holds an int-cast HitType and defaults
/// to 0, as trackId does.
/// </summary>
public class CharacterGetObstacleEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_OBSTACLE_EVT";

    public object obstacleComp;
    public CharacterControl playerControl;
    public int type;
    public int trackId;

    public CharacterGetObstacleEvent(object obstacleComp, CharacterControl playerControl, int type = 0, int trackId=0)
        : base(Name)
    {
        this.obstacleComp = obstacleComp;
        this.playerControl = playerControl;
        this.type = type;
        this.trackId = trackId;
    }

}
