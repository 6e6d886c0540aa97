/*
 * Enemy projectile that follows a three-point curve. Init() homes on the player, moving the end
 * point to the player every frame. Init(time, ctrl, dst) flies to fixed offsets and removes itself
 * shortly after the path ends. Pool spawn and despawn callbacks add and remove it in EnemyManager.
 * DestorySelf is guarded by isDead, so the path is dropped and the object despawned at most once
 * per life.
 */
using ZPStudio;
using UnityEngine;
using System;

public class FlyWeapon : EnemyBase
{
	public float DefaultDuration;
	public float rotateSpeed;
    public GameObject flyParticle;

	public AnimationCurve speedCurve;
	public float CtrlPointPercent;
	public float CtrlPointHeight;
	
	private float realRotateSpeed;
	private Vector3 initScale = new Vector3(2, 2, 2);
	private float realDuration;
	private float mLifeTime;
	private bool isDead;
	private bool isLockHero;
	private CurvePath mPath;
	private Vector3 centerOffset;

    public override void Awake()
    {
		base.Awake();

		if(flyParticle != null)
			flyParticle.SetActive(false);
    }

	void OnEnable()
    {
		isDead = false;
		// Varies the spin by up to ±30%; a rotateSpeed of 100 gives 70 to 130.
		realRotateSpeed = rotateSpeed * (1 + 0.3f * UnityEngine.Random.Range(-1f, 1f));

		// Saved so LateUpdate can subtract it and keep the object's centre point, rather than its
		// pivot, on the path.
		centerOffset = CenterPoint.localPosition;
		if(flyParticle != null)
        {
			flyParticle.SetActive(true);
            Utils.PlayParticleSystem(flyParticle);
        }
    }
	void OnSpawned()
	{
		EnemyManager.Instance.AddEnemy(this);
	}
	void OnDespawned()
	{
		EnemyManager.Instance.RemoveEnemy(this);
	}
	
	public void Init()
	{
		float dis = Vector3.Distance(PlayerControl.Instance.trans.position, Trans.position);
		
		Vector3[] posArray = new Vector3[3];
		posArray[0] = Trans.position;
		posArray[1] = Vector3.Lerp(Trans.position, PlayerControl.Instance.trans.position, CtrlPointPercent);
		// The control point is raised by a fifth of the distance; at 20 units, the arc bulges 4
		// units up.
		posArray[1].y += dis / 5;
		posArray[2] = PlayerControl.Instance.trans.position;
		
		realDuration = DefaultDuration;
		mPath = new CurvePath(DefaultDuration, posArray, speedCurve);
		mLifeTime = 0.0f;
		isLockHero = true;
	}

	public void Init(float time, Vector3 ctrlOffsetPos, Vector3 dstOffsetPos)
	{
		Vector3[] posArray = new Vector3[3];
		posArray[0] = Trans.position;
		posArray[1] = Trans.position + ctrlOffsetPos;
		posArray[2] = Trans.position + dstOffsetPos;

		realDuration = time;
		mPath = new CurvePath(time, posArray, speedCurve);
		mLifeTime = 0.0f;
		isLockHero = false;
	}

	public override void OnHurt(int damage, Vector3 hurtDir)
	{
		DestorySelf();
	}
	
	void LateUpdate()
	{
		if (Master.GameState != GameState.Running)
		{
			return;
		}

		if (isDead || null == mPath)
		{
			return;
		}
		// A projectile that is no longer in front of the player is removed at once.
		bool isInFrontOfPlayer = Utils.IsInFrontOfPlayer(Trans.position);
		if (!isInFrontOfPlayer)
		{
			DestorySelf();
			return;
		}
		
		mLifeTime += Time.deltaTime;
		
		if (isLockHero)
		{
			mPath.AdjustEndPoint(PlayerControl.Instance.trans.position);
		}
		else
		{
			// Checking with 0.15 s subtracted lets a fixed-target projectile stay 0.15 s longer
			// than a check on the raw lifetime would.
			if (mPath.IsOver(mLifeTime - 0.15f))
			{
				DestorySelf();
				return;
			}
		}
		
		// Shrinks from double size to normal over the flight, and stays at normal once Lerp clamps
		// past the duration.
		Trans.localScale = Vector3.Lerp(initScale, Vector3.one, mLifeTime / realDuration);
		Trans.position = mPath.GetPositionAtTime(mLifeTime) - centerOffset;
	}
	
	void OnTriggerEnter(Collider collider)
	{
		// The collider must be named "Player" and tagged "Player" before the obstacle event is
		// sent.
		if(!isDead && collider.name.Equals("Player") && collider.CompareTag("Player"))
		{
			DestorySelf();
			GameEventDispatcher.dispatcherEvent(this, new CharacterGetObstacleEvent(this,PlayerControl.Instance,0,0));
		}
	}

	public override void DestorySelf()
	{
		// A repeat call from a hit, a trigger or leaving the player's view returns here, so the
		// object is not despawned twice.
		if(isDead)
		{
			return;
		}
		base.DestorySelf();
		isDead = true;
		mPath = null;
		LTPoolManager.Instance.Despawn(gameObject);
	}
}
