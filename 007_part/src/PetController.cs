/*
 * Drives a summoned pet that rides ahead of the player, fires bullets at the nearest shootable
 * enemy and then flies away along a Bezier curve. Initalize resets the state to APPEAR, plays the
 * arrival particle and after showDelay switches to ATT, showing the model and starting its
 * animation. LateUpdate places the pet each running frame relative to the player and keeps it
 * above the track surface found by GetCurrentGroundHeight. After a fixed number of shots it enters
 * DISAPPEAR, follows the curve while shrinking and is returned to the pool, clearing the static
 * Instance.
 */
using UnityEngine;

public class PetController : MonoBehaviour, IBulletHost
{
    public static PetController Instance;

    enum ST_STATE
    {
        APPEAR,
        ATT,
        DISAPPEAR,
    }

    /// <summary>
    /// 组件
    /// </summary>
    private Transform Trans;
    /// <summary>
    /// Animator parameter names are hashed once so each lookup skips string hashing.
    /// </summary>
    private int petHash = Animator.StringToHash("PetId");
    private int runHash = Animator.StringToHash("IsRun");

    private float curTime;
    private int curCount;
    private ST_STATE state;
    private PetData data;
    private Animator animator;
    private GameObject comeParticle;
    private GameObject fazhenObject;
    private GameObject model;
    private Ground curGround;
    private int segIndex;
    private Vector3 tmpPos;
    private Vector3 prePos;

    public float forwardDelta = 9f;
    public float rightDelta = -2f;
    private float upDelta = 2.5f;
    public float showDelay = 0.5f;
    public int curveId = 44;
    /// <summary>
    /// Filled from the curve manager by curveId in Awake and evaluated in self space.
    /// </summary>
    private BezierUtil beizer = new BezierUtil();
    private void Awake()
    {
        Trans = transform;
        animator = GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.runtimeAnimatorController = LTPoolManager.Instance.petAniamtorController;
        }
        Transform tmpTrans = Trans.Find("comeParticle");
        comeParticle = (tmpTrans == null ? null : tmpTrans.gameObject);
        tmpTrans = Trans.Find("fazhen");
        fazhenObject = (tmpTrans == null ? null : tmpTrans.gameObject);
        // A child named "model" must exist; it stays hidden until the delayed start.
        model = Trans.Find("model").gameObject;
        model.SetActive(false);
        BezierCurveManager.Instance.SetBezierUtil(curveId, ref beizer);
        beizer.Init(Space.Self);
    }

    public void Initalize(int petId)
    {
        Instance = this;
        curTime = 0;
        curCount = 0;
        state = ST_STATE.APPEAR;
        data = PetManagerY.instance.GetPetData(petId);
        curGround = PlayerControl.Instance.CurrentTrackInfo.curGround;
        segIndex = 0;
        model.SetActive(false);
        if (fazhenObject) fazhenObject.SetActive(false);
        Utils.PlayParticleSystem(comeParticle);
        Trans.localScale = Vector3.one;
        BackgroundWorker.Instance.Play(showDelay, delegate {
            state = ST_STATE.ATT;
            if (fazhenObject) fazhenObject.SetActive(true);
            model.SetActive(true);
            // The PetId animator value is petId minus 30, so petId 31 sets it to 1.
            animator.SetInteger(petHash, petId - 31 + 1);
            animator.SetTrigger(runHash);
        });
    }
    public void LateUpdate()
    {
        if (Master.GameState != GameState.Running)
            return;
        // The pet takes the heading of the player's model parent each frame.
        Trans.forward = PlayerControl.Instance.characterModelCtrl.ParentTrans.forward;
        // Base position: forwardDelta ahead of the player, rightDelta to the side (negative is
        // left) and upDelta above.
        tmpPos = PlayerControl.Instance.trans.position + forwardDelta * PlayerControl.Instance.characterModelCtrl.ParentTrans.forward + Quaternion.LookRotation(Trans.forward) * Vector3.right * rightDelta + upDelta * Vector3.up;
        if(state == ST_STATE.ATT)
        {
            // curTime starts at 0, so the first shot fires on the first ATT frame.
            curTime -= Time.deltaTime;
            if(curTime < 0f)
            {
                curTime = data.FiringRate;
                EnemyBase enemy = EnemyManager.Instance.GetNearsetEnemy(Trans, 
                    delegate (EnemyBase candidate) { return candidate != null && candidate.CanShoot(); });
                // With no enemy the shot aims 200 units ahead with a random side offset up to 50
                // either way and a random rise up to 50.
                Vector3 targetPosition = enemy != null ? enemy.CenterPoint.position :
                    Trans.position + 200 * Trans.forward + 50 * UnityEngine.Random.Range(-1f, 1f) * Trans.right + 50 * UnityEngine.Random.Range(0f, 1f) * Trans.up;
                Bullet bullet = BulletCreateUtils.Instance.CreateBullet(data.BulletID, Trans, enemy, targetPosition);
                bullet.Damage = (int)data.Damage;
                bullet.mHost = this;
                BulletManager.instance.AddBullet(bullet);
                // Shot count is ExistTime divided by FiringRate, truncated: ExistTime 10 and
                // FiringRate 3 allow 3 shots.
                if ((++curCount) >= (int)(data.ExistTime / data.FiringRate))
                {
                    state = ST_STATE.DISAPPEAR;
                    curTime = 0;
                    // The curve's start point is kept so the first DISAPPEAR frame has a direction
                    // to face.
                    prePos = beizer.GetPointAtDistance(0);
                    if (fazhenObject) fazhenObject.SetActive(false);
                    if (comeParticle) comeParticle.SetActive(false);
                }
            }
        }else if(state == ST_STATE.DISAPPEAR)
        {
            curTime += Time.deltaTime;
            Vector3 p = beizer.GetPointAtDistance(curTime);
            Quaternion q = Quaternion.LookRotation(p - prePos);
            prePos = p;
            // Each curve point is turned into the pet's current orientation and added to the
            // player-relative base position.
            tmpPos += Trans.rotation * p;
            Trans.rotation *= q;
            // Scale falls linearly from 1 to 0.2 over the curve's duration.
            Trans.localScale = (1f - 0.8f * curTime / beizer.duration) * Vector3.one;
            if(curTime >= beizer.duration)
            {
                LTPoolManager.Instance.Despawn(gameObject, 0f);
                Instance = null;
            }
        }
        // The pet never drops below upDelta above the track height at its position.
        tmpPos.y = Mathf.Max(tmpPos.y, GetCurrentGroundHeight() + upDelta);
        Trans.position = tmpPos;
    }

    private float GetCurrentGroundHeight()
    {
        // With no track segment left, the player's height is used instead.
        if (null == curGround)
            return PlayerControl.Instance.trans.position.y;
        // Skips whole ground pieces that end at or behind the pet along world z, starting the node
        // search over on each new piece.
        while (curGround.EndPoint.position.z <= Trans.position.z)
        {
            curGround = curGround.nextGround;
            segIndex = 0;
            if (null == curGround)
                return PlayerControl.Instance.trans.position.y;
        }
        Transform[] trackNode = curGround.trackNode;
        // Searches from the last segment onward for the one whose two ends both face the pet, so
        // the search never moves backwards.
        for (int i = segIndex; i < trackNode.Length - 1; i++)
        {
            Vector3 v0 = trackNode[i + 1].position - trackNode[i].position;
            if (Vector3.Dot(Trans.position - trackNode[i].position, v0) >= 0 && Vector3.Dot(Trans.position - trackNode[i + 1].position, -v0) >= 0)
            {
                segIndex = i;
                break;
            }
        }
        // Linear interpolation by z: nodes at z 0, y 0 and z 10, y 2 give height 1 at z 5.
        float length = (Trans.position.z - trackNode[segIndex].position.z) / (trackNode[segIndex + 1].position.z - trackNode[segIndex].position.z);
        return trackNode[segIndex].position.y + length * (trackNode[segIndex + 1].position.y - trackNode[segIndex].position.y);
    }

    public Vector3 GetLaserBornPos()
    {
        return Trans.position;
    }
}
