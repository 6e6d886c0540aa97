/*
 * Scene marker that spawns a walking enemy. In play mode, a marker with no EnemyContainer parent
 * spawns once, when the player first comes within activeDistance; markers under a container never
 * spawn from Update. CreateEnemy takes an instance from the "Enemy" pool, copies the marker's
 * position, rotation and first child's scale, then passes this marker to the Walker's Initalize
 * and registers it. Gizmos show the marker, its first child and, for Curve moves, a cyan path
 * preview.
 */
using UnityEngine;
using ZPStudio;

[ExecuteInEditMode]
public class WalkerControl : BaseEnemyControl
{
	[UniName("激活距离")]
	public float activeDistance;
	
	public MoveType moveType;
	[UniName("贝塞尔曲线ID")]
	public int curveId = -1;
	[UniName("移动时间")]
	public float moveTime = 3f;
	[UniName("到达终点停留时间")]
	public float stayTime = 3f;
	
	public Transform[] curvePivots;
	
	private EnemyContainer enemyContainer;
	
	private CurvePath drawCurvPath;
	
	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(Trans.position, 0.5f);
		
		if(transform.childCount > 0)
		{
			Transform child = transform.GetChild(0);
			Gizmos.color = Color.red;
			Gizmos.DrawCube(child.position, Vector3.one);
		}
		
		// A curve preview needs at least three pivots; with fewer nothing is drawn.
		if(moveType == MoveType.Curve && curvePivots != null && curvePivots.Length > 2)
		{
			// Outside play mode the path is rebuilt on every draw so pivot edits show at once; in
			// play mode it is built once and kept.
			if(!Application.isPlaying || null == drawCurvPath)
			{
				drawCurvPath = new CurvePath(1f, curvePivots, AnimationCurve.Linear(0, 1, 1, 1));
			}
			
			// About 100 steps of 0.01 join sampled points with straight lines, starting from the
			// first pivot.
			float deltaTime = 0.01f;
			Vector3 beginPos = curvePivots[0].position;
			float time = 0f;
			while(time < 1f)
			{
				time += deltaTime;
				Vector3 pos = drawCurvPath.GetPositionAtTime(time);
				
				Gizmos.color = Color.cyan;
				Gizmos.DrawLine(beginPos, pos);				
				beginPos = pos;
			}						

		}
	}

	void Awake()
	{
		// Needs a parent transform, otherwise Trans.parent is null and this throws.
		enemyContainer = Trans.parent.GetComponent<EnemyContainer>();
	}

	void Update()
	{
		if (!Application.isPlaying || null != enemyContainer)
			return;
		
		// Example: with activeDistance 20, a player 25 away returns; at 19 it spawns, and
		// IsCreated blocks any repeat.
		if (IsCreated || Vector3.Distance(Trans.position, PlayerControl.Instance.trans.position) > activeDistance)
			return;
		
		IsCreated = true;				
		CreateEnemy(enemyContainer, null);
	}
	
	public override void CreateEnemy (EnemyContainer container, EnemyControl firstEnemy)
	{
		if(LevelModelManager.Instance.isReachedTarget)
			return;
			
		GameObject obj = LTPoolManager.Instance.Spawn("Enemy", enemyId, true);
		obj.transform.position = Trans.position;
		obj.transform.rotation = Trans.rotation;
		
		// Scale comes from the first child, so the marker needs at least one child.
		obj.transform.localScale = Trans.GetChild(0).localScale;	
		
		// Clamps to at least 0.01 before Initalize receives this marker; 0 becomes 0.01.
		moveTime = Mathf.Max(moveTime, 0.01f);
		Walker walker = obj.GetComponent<Walker>();
		if(walker != null)
		{
			walker.IsInGroup = null != container;
			walker.Initalize(this);
			EnemyManager.Instance.AddEnemy(walker);
		}
	}
}
