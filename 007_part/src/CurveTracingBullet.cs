/*
 * A bullet that flies along a randomized CurvePath from its position to the target. The path is
 * built once in Initalize and its end is moved to the target's current position on each Logic
 * tick. The bullet hits when within 5 units and is destroyed when the path time runs out.
 */
using UnityEngine;
using ZPStudio;

/// <summary>
/// 曲线追踪子弹
/// </summary>
public class CurveTracingBullet : Bullet
{
	public AnimationCurve speedChangeCurve;

	public FangAnOne one;
	public FangAnTwo two;

	CurvePath mPath;

	public float scope = 30f;

	public override void Initalize()
	{
		base.Initalize();

		//注：区域及主客体后俯视图列描述为X/Z
		//路径两种方案 一种直接追踪型(近) 一种走两步后追踪型(远)
		Vector3[] path = null;
		float TotalLen = Vector3.Distance(TargetPos, mTransSelf.position);
		// Path time is distance divided by the configured speed; for example, 60 units at speed 20
		// gives 3 s.
		float totalTime = TotalLen / mConfig.moveSpeed;

		#region 路径
		// Targets closer than scope get one jittered mid point (a three-point path); farther
		// targets get two (a four-point path).
		if (TotalLen < scope)
		{
			path = new Vector3[3];
			//方案一
			path[1] = Vector3.Lerp(mTransSelf.position, TargetPos, Random.Range(one.pointScopeStart, one.pointScopeEnd));
			path[1].x += one.xRange * Random.Range(-1f, 1f);
			path[1].y += one.yRange * Random.Range(-1f, 1f);
			path[1].z += one.zRange * Random.Range(-1f, 1f);
		}
		else
		{
			//方案二
			path = new Vector3[4];
			path[1] = Vector3.Lerp(mTransSelf.position, TargetPos, two.point1Scope);
			path[1].x += two.xRange * Random.Range(-1f, 1f);
			path[1].y += two.yRange * Random.Range(-1f, 1f);
			path[1].z += two.zRange * Random.Range(-1f, 1f);

			path[2] = Vector3.Lerp(mTransSelf.position, TargetPos, two.point2Scope);
			path[2].x += two.xRange * Random.Range(-1f, 1f);
			path[2].y += two.yRange * Random.Range(-1f, 1f);
			path[2].z += two.zRange * Random.Range(-1f, 1f);
		}
		// Endpoints are set after the branch, so both schemes start at the bullet and end at the
		// target.
		path[0] = mTransSelf.position;
		path[path.Length - 1] = TargetPos;
		#endregion
		mPath = new CurvePath(totalTime, path, speedChangeCurve);
	}

	protected override void Logic()
	{
		base.Logic();
		if (Target != null && Target.gameObject.activeSelf)
		{
			TargetPos = GetTargetPos();
			mPath.AdjustEndPoint(TargetPos);

			// Position is sampled at the bullet's elapsed lifetime along the path.
			mTransSelf.position = mPath.GetPositionAtTime(mLifeTime);
			if (Vector3.Distance(mTransSelf.position, TargetPos) < 5.0f)
			{
				PlayDestoryClip();
				AttackObject(Target);
				DestorySelf();
            }
        }
		else
		{
			// Without a live target the bullet keeps following the last path.
			mTransSelf.position = mPath.GetPositionAtTime(mLifeTime);
		}

		// Path end destroys the bullet whether or not it hit anything.
		if (mPath.IsOver(mLifeTime) )
		{
			DestorySelf();
		}
	}
}
