/*
 * Flies a pooled object from bornPos to the player along a three-point curve with a random bend.
 * The middle point lies 20–50% of the way along, raised by 1–2 and shifted sideways by up to 1
 * unit for each ten units of distance. At 30 units, for example, that is 3–6 up and ±3 sideways.
 * LateUpdate keeps retargeting the end point and despawns the object when the path ends.
 */
using UnityEngine;
using ZPStudio;

public class FlyToHeroCure : MonoBehaviour 
{
	public AnimationCurve speedChangeCurve;
	public float duration;
	
	private Transform Trans;
	private CurvePath mPath;
	private float mLifeTime;

    void Awake()
    {
        Trans = transform;
    }

	public void Initalize(Vector3 bornPos)
    {
		mLifeTime = 0f;

		Trans.position = bornPos;
		Vector3 targetPos = PlayerControl.Instance.trans.position;
		float dis = Vector3.Distance(bornPos, targetPos) / 10;

		Trans.LookAt(targetPos);
		Vector3[] posArray = new Vector3[3];
		posArray[0] = Trans.position;
		posArray[1] = Vector3.Lerp(Trans.position, targetPos, Random.Range(0.2f, 0.5f));
		posArray[1] += dis * Random.Range(1f, 2f) * Trans.up;
		posArray[1] += dis * Random.Range(-1f, 1f) * Trans.right;
		posArray[2] = targetPos;

		mPath = new CurvePath(duration, posArray, speedChangeCurve);
	}

	public void LateUpdate()
	{
		// A null mPath means the object is idle, either before Initalize or after despawning.
		if (null == mPath)
		{
			return;
		}

		mLifeTime += Time.deltaTime;
		// The end point is moved to the player every frame, so the curve still lands on a moving
		// player.
		mPath.AdjustEndPoint(PlayerControl.Instance.trans.position);
		Trans.position = mPath.GetPositionAtTime(mLifeTime);

		if (mPath.IsOver(mLifeTime))
		{
			// Clearing mPath keeps any later frame from moving or despawning the object again.
			mPath = null;
			LTPoolManager.Instance.Despawn(gameObject);
		}
	}
}
