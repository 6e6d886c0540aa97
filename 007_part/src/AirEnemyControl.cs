/*
 * Spawns an AirEnemy from the pool at this marker's transform. It spawns on its own when the
 * player comes within activeDistance during play, or when CreateEnemy is called with an
 * EnemyContainer. Creation runs as a coroutine that registers the enemy with EnemyManager, waits
 * bornDelay plus a small random offset, then activates the enemy and passes this control to it
 * through Init. If the level target has been reached in the meantime, the object is despawned
 * instead. In the editor it also draws gizmos, including the attack path curve.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
[ExecuteInEditMode]
public class AirEnemyControl : BaseEnemyControl
{
    public enum ChaseType
    {
        DontMoveWhenFallGround,
        ChaseWhenFallGround,
        KeepDistance,
    }

    [UniName("下落的贝塞尔ID")]
    public int curveId = -1;

    [UniName("激活距离")]
    public float activeDistance;
    //追踪速度
    [UniName("追踪速度")]
    public float chaseSpeed;
    //追踪方式
    [UniName("追踪方式")]
    public ChaseType chaseType = ChaseType.DontMoveWhenFallGround;

    [UniName("攻击配置")]
    public AttackConfig attConfig = new AttackConfig();
    public DropConfig dropConfig = new DropConfig();
    public float attackFlyTime;

    public bool openHurtEffect = false;
    public bool openHurtPause = false;
    public bool openDieEffect = false;

    public bool IsBeCrited = false;
    public bool IsLookAtNothing = false;

    private EnemyContainer enemyContainer;

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(Trans.position, 0.5f);
    }

    void OnDrawGizmos()
    {
        DrawAttackLine();
    }

    public void DrawAttackLine()
    {
        Transform startPos = Trans.FindChild("AttackTarget");
        Transform conPos = Trans.FindChild("AttackControl");

        // Both child markers must exist and attackFlyTime must be positive before the attack path
        // is drawn.
        if (!startPos || !conPos || attackFlyTime <= Mathf.Epsilon )
        {
            return;
        }

        float totalTime = 1.0f;
        Vector3[] pointList = new Vector3[3];
        pointList[0] = Trans.position;
        pointList[1] = conPos.position;
        pointList[2] = startPos.position;
        CurvePath bCurve = new CurvePath(totalTime, pointList, AnimationCurve.Linear(0,0,1,1));

        Vector3 lastPos = pointList[0];
        float curTime = 0;
        // Samples the three-point curve in 0.01 steps over one second, drawing about 100 line
        // segments from the enemy to AttackTarget, shaped by AttackControl.
        while (curTime < totalTime)
        {
            curTime += 0.01f;
            Vector3 curPos = bCurve.GetPositionAtTime(curTime);

            float perSecondSpeed = (curPos - lastPos).magnitude * 2;
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(lastPos, curPos);
            lastPos = curPos;
        }
    }

    void Awake()
    {
        // Caches the parent's EnemyContainer, so the transform must have a parent here.
        enemyContainer = Trans.parent.GetComponent<EnemyContainer>();
    }

    void Update()
    {
        if (!Application.isPlaying)
            return;
        
        // Spawning by distance only happens when there is no parent EnemyContainer, and IsCreated
        // then limits it to a single spawn.
        if (null != enemyContainer)
            return;

        if (IsCreated || Vector3.Distance(Trans.position, PlayerControl.Instance.trans.position) > activeDistance)
            return;

        IsCreated = true;
        CreateEnemy(enemyContainer, null);
    }

	IEnumerator DelayCreateEnemy(EnemyContainer container, EnemyControl firstEnemy)
	{
		// The pooled object is spawned inactive and stays hidden until the born delay ends.
		GameObject go = LTPoolManager.Instance.Spawn("Enemy", enemyId, false);
		go.transform.position = Trans.position;
		go.transform.rotation = Trans.rotation;
		go.transform.localScale = Trans.localScale;
		AirEnemy enemy = go.GetComponent<AirEnemy>();
		
		enemy.IsInGroup = container != null;
		if (container)
		{
			enemy.SetAttackStep(container.attackStepList, container.attackMaxDelay, attConfig);
		}
		
		EnemyManager.Instance.AddEnemy(enemy);
		yield return new WaitForSeconds(bornDelay + Random.Range(0,0.1f));
		if (LevelModelManager.Instance.isReachedTarget)
		{
			LTPoolManager.Instance.Despawn(go);
			yield break;
		}
		
		go.SetActive(true);
		enemy.Init(this);
	}

    public override void CreateEnemy(EnemyContainer container, EnemyControl firstEnemy)
    {
        if (LevelModelManager.Instance.isReachedTarget)
        {
            return;
        }

        StartCoroutine(DelayCreateEnemy(container, firstEnemy));
    }
}
