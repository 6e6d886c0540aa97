/*
 * Drives a pooled obstacle that is lobbed onto the track, then runs back along it, and can instead
 * fly into a CatBoss to hurt it. Init must be called after each spawn: it solves the arc from the
 * current position to endPos and resets the throw phase. Update then steps the throw, move or
 * attack phase each frame while the game is running. A player trigger hit either despawns it and
 * dispatches an obstacle event, or, when attackBoss is set, switches it to homing on the boss's
 * collider.
 */
using UnityEngine;

/// <summary>
/// 抛出
/// </summary>
public class EnemyAttackBoss : EnemyBase {
    /// <summary>
    /// 丢出
    /// </summary>
    const int State_Throw = 1;
    /// <summary>
    /// 移动
    /// </summary>
    const int State_Move = 2;
    /// <summary>
    /// 攻击boss
    /// </summary>
    const int State_Attack = 3;
    /// <summary>
    /// 障碍物飞向Boss的速度，只有进入Boss模式时可用
    /// </summary>
    public float flySpeed;
    /// <summary>
    /// 飞向Boss开关，只有进入Boss模式时可用
    /// </summary>
    public bool attackBoss;
    public Animation ani;
    int curState;
    EnemyTrackInfo enemyTrackIn;
    float runSpeed;
    float startSpeed;
    float throwTime;
    int trackId;
    float curTime;
    /// <summary>
    /// Constant vertical acceleration chosen in Init so the arc reaches endPos's height exactly
    /// when throwTime has elapsed.
    /// </summary>
    float throwGravity;
    Vector3 throwDir;
    float throwDistance;
    CatBoss catBoss;
    bool isEnemyVisible;
    Vector3 targetPos;
    public void Init(CatBoss catBoss, EnemyTrackInfo enemyTrackIn, float runSpeed, float startSpeed, float throwTime, int trackId, Vector3 endPos) {
        curState = State_Throw;
        this.enemyTrackIn = enemyTrackIn;
        this.runSpeed = runSpeed;
        this.startSpeed = startSpeed;
        this.throwTime = throwTime;
        this.trackId = trackId;
        this.catBoss = catBoss;
        curTime = 0;
        float vDistance = Vector3.Dot(Vector3.up, endPos - Trans.position);
        // Solves y = v0·t + g·t²/2 for g; for example, endPos 2 units lower, startSpeed 4 and
        // throwTime 1 give g = 2·(−2 − 4)/1 = −12.
        throwGravity = 2 * (vDistance - startSpeed * throwTime) / Mathf.Pow(throwTime, 2);
        // The start is flattened to endPos's height, so throwDir and throwDistance cover only
        // horizontal travel; the vertical part comes from the gravity term.
        Vector3 startPos = Trans.position;
        startPos.y = endPos.y;
        throwDir = (endPos - startPos).normalized;
        throwDistance = Vector3.Distance(endPos, startPos);
        Trans.forward = throwDir;
        isEnemyVisible = true;
        // Initial homing target, refreshed in the attack phase while the boss stays active.
        targetPos = catBoss.GetComponentInChildren<Collider>().bounds.center;
        // Poses the model at the clip's first frame without leaving it playing; the clip is
        // started in Update when the throw ends.
        if (ani != null) {
            ani[ani.clip.name].time = 0;
            ani.Play(ani.clip.name);
            ani.Sample();
            ani.Stop();
        }
    }
    void Update() {
        if (GameState.Running == Master.GameState) {
            // Despawns once it lies behind the player (negative dot with the player's forward) and
            // farther away than HideDistance.
            if (Vector3.Dot(PlayerControl.Instance.trans.forward, Trans.position - PlayerControl.Instance.trans.position) < 0 && Vector3.Distance(Trans.position, PlayerControl.Instance.trans.position) > ObstacleGroup.HideDistance) {
                LTPoolManager.Instance.Despawn(this.gameObject);
            } else {
                if (curState == State_Throw) {
                    // Clamps the last step so the steps sum to exactly throwTime and the arc ends
                    // on endPos.
                    float deltaTime = curTime + Time.deltaTime <= throwTime ? Time.deltaTime : throwTime - curTime;
                    float yDelta = startSpeed * deltaTime + throwGravity * Mathf.Pow(deltaTime, 2) / 2;
                    // startSpeed is reused as the current vertical velocity, so Init must run
                    // again before the object is reused.
                    startSpeed += throwGravity * deltaTime;
                    // The horizontal share throwDistance·dt/throwTime spreads the whole horizontal
                    // distance evenly over throwTime.
                    Trans.position += Vector3.up * yDelta + throwDir * throwDistance * deltaTime / throwTime;
                    curTime += Time.deltaTime;
                    if (curTime >= throwTime) {
                        curTime = 0;
                        curState = State_Move;
                        if (ani != null) ani.Play(ani.clip.name);
                    }
                } else if (curState == State_Move) {
                    Trans.position += TrackInfoUtils.MoveBack(enemyTrackIn, runSpeed * Time.deltaTime);
                    // Faces against the track direction, matching the backward movement.
                    Trans.forward = -TrackInfoUtils.GetDirectionLerp(enemyTrackIn);
                } else if (curState == State_Attack) {
                    if (isEnemyVisible) {
                        // Follows the boss's collider center while the boss object is active; once
                        // it goes inactive, the last center is kept as a fixed target.
                        if (catBoss.gameObject.activeSelf) targetPos = catBoss.GetComponentInChildren<Collider>().bounds.center; else isEnemyVisible = false;
                    }
                    float distance = Vector3.Distance(targetPos, this.transform.position);
                    // The lerp factor flySpeed·dt/distance moves it about flySpeed·dt units per
                    // frame; flySpeed 20 at dt 0.05 gives 1 unit, whatever the distance.
                    this.transform.position = Vector3.Lerp(this.transform.position, targetPos, flySpeed * Time.deltaTime / distance);
                    // Inside 1 unit it deals one point of damage to the boss and returns to the
                    // pool.
                    if (Vector3.Distance(transform.position, targetPos) < 1f) {
                        catBoss.OnHurt(1,Vector3.forward);
                        LTPoolManager.Instance.Despawn(this.gameObject);
                    }
                }
            }
        }
    }
    void OnTriggerEnter(Collider collider) {
        // Both the object name and the tag must match.
        if (collider.name.Equals("Player") && collider.CompareTag("Player")) {
            // This can happen in any phase, including mid-throw, and switches straight to homing.
            if (attackBoss) curState = State_Attack; else {
                LTPoolManager.Instance.Despawn(this.gameObject);
                GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this,PlayerControl.Instance,0,0));
            }
        }
    }
}
