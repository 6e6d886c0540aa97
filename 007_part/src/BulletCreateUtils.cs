/*
 * Selects the player's active gun and spawns its bullets from a pool. A kind is a 1-based index
 * into GunConfigs and uiGuns, mapped to item ID 1100 + kind - 1. Setting CurrentKind loads that
 * gun's data, which the fire-rate check, damage and crit roll then read. Gun changes are staged in
 * WaitToChangeKind and applied through ChangeGunSuccess.
 */
using UnityEngine;
using ZPStudio;
using System;

public class BulletCreateUtils : MonoBehaviour 
{
	public PlayerGunConfig[] GunConfigs;

	public UIGunEffect[] uiGuns;

	private GunData gunData;
	private float preShootTime;
	[HideInInspector]
	public int WaitToChangeKind = 0;
	private int mKind;
	private int critCount;
	[HideInInspector]
	public bool isLocked = false;

	public int TestDamage = 20;

	private static BulletCreateUtils instance;
	public static BulletCreateUtils Instance
	{
		get
		{
			// Found lazily on the player's model, so it stays null until PlayerControl exists.
			if (null == instance && PlayerControl.Instance)
			{
				instance = PlayerControl.Instance.characterModelCtrl.modelTrans.GetComponent<BulletCreateUtils>();
			}
			return instance;
		}
	}

	public int CurrentKind 
	{
		get { return mKind; }
		private set 
		{
			mKind = value; 
			if (!Utils.IsTestMode())
			{
				// Kind 3 gives item 1102; in test mode gunData keeps its earlier value.
				gunData = GunManager.instance.GetGunDataByItemID(1100 + mKind - 1);
			}

			ZPStudio.Logger.Error("current Gun Id = {0}", mKind); 
		}
	}

	public void ChangeGunSuccess()
	{
		CurrentKind = WaitToChangeKind;
		ShowGameGun(CurrentKind);
	}

	public PlayerGunConfig CurrentGunConfig 
	{
		get { return GunConfigs[CurrentKind - 1]; }
	}
	
	public bool IsCrit()
	{
		// The counter is checked first, so the sixth call after ResetCritCount and every later
		// call crit without rolling; otherwise the roll uses CRIRate, or 0 without gun data.
		return (++critCount >= 6 || UnityEngine.Random.Range(0f, 1f) < (gunData != null ? gunData.CRIRate:0)); 
	}
	
	public void ResetCritCount()
	{
		critCount = 0;
	}
	
	float gv;
	public float DoubleDamageTime { get => gv; set => gv = value; }

	void Start()
	{
		if (Utils.IsInGame() && transform == PlayerControl.Instance.characterModelCtrl.modelTrans)
		{
			// Item ID 1102 gives kind 1102 - 1100 + 1 = 3; test mode starts at kind 1.
			int tmpIndex = Utils.IsTestMode() ? 1 :
				(GunManager.IsMainWeapon ?
				GunManager.instance.GetMainWeaponItemID() :
				GunManager.instance.GetSideWeaponItemID())
				- 1100 + 1;
			
			WaitToChangeKind = CurrentKind = tmpIndex;	
			critCount = 0;
			ShowGameGun(tmpIndex);
		}
		else
		{
			for (int i = 0; i < GunConfigs.Length; ++i)
			{
				Transform gun = GunConfigs[i].Gun.transform;
				for (int j = 0; j < gun.childCount; ++j)
				{
					// Off the player's in-game model, each gun's children turn 120 degrees about
					// Z.
					gun.GetChild(j).localRotation = Quaternion.Euler(new Vector3(0, 0, 120));
				}
			}
		}
	}
	
	void Update()
	{
		if (DoubleDamageTime > 0)
		{
			// Counts down in scaled time; while it is above 0, CreateDefaultBullet doubles damage.
			DoubleDamageTime -= Time.deltaTime;
		}
	}
	
	public Bullet CreateDefaultBullet(EnemyBase target, Vector3 targetPos)
	{
		// Rate limit in unscaled time: with FiringRate 0.5 and a shot at 10.0, calls before 10.5
		// return null. Test mode skips it.
		if (!Utils.IsTestMode()&& preShootTime + gunData.FiringRate > Time.realtimeSinceStartup)
		{
			return null;
		}
		
		preShootTime = Time.realtimeSinceStartup;
		PlayerGunConfig config = GunConfigs[CurrentKind - 1];
		
		if (config.effect)
		{
			config.effect.SetActive(true);
			Utils.PlayParticleSystem(config.effect);
		}
		
		//拉伸正反面枪的朝向
		float tmpres = Vector3.Dot(PlayerControl.Instance.trans.right,(targetPos - config.Point.position));
		int shootKind = 0;
		// Sideways offset of the target from the muzzle; past the road width it picks a side shot:
		// with roadWidth 2, -3 gives -1 and 1.5 gives 0.
		if(tmpres <= -GroundManager.instance.curGround.roadWidth)
			shootKind = -1;
		else if(tmpres >= GroundManager.instance.curGround.roadWidth)
			shootKind = 1;
		GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, 
		                                    new AnimatorEvent(AnimatorEventType.Shoot, shootKind));
		
		Bullet bullet = CreateBullet(CurrentKind, config.Point, target, targetPos);
		bullet.Damage = Utils.IsTestMode() ? TestDamage : gunData.Damage;
		if (DoubleDamageTime > 0) bullet.Damage *= 2;
		
		return bullet;
	}
	
	public Bullet CreateBullet(int kind, Transform emissionPort, EnemyBase target, Vector3 targetPos)
	{
		GameObject go = LTPoolManager.Instance.Spawn("Bullet", kind, true);
		Bullet bullet = go.GetComponent<Bullet>();
		bullet.transform.position = emissionPort.position;
		bullet.transform.rotation = emissionPort.rotation;
		bullet.gameObject.SetActive(true);
		bullet.Target = target;
		bullet.TargetPos = targetPos;
		bullet.Direction = (targetPos - emissionPort.position).normalized;
		bullet.Initalize();
		
		return bullet;
	}
	
	public void UIShowWeaponId(int weaponId)
	{
		CurrentKind = weaponId;
		AnimatorCallBack callback = gameObject.GetComponent<AnimatorCallBack>();
		if (callback)
		{
			callback.UpdateUIGun();
		}
	}
	
	public void UILocked(bool var)
	{
		// Inverted: passing true clears isLocked.
		isLocked = !var;
		AnimatorCallBack callback = gameObject.GetComponent<AnimatorCallBack>();
		if (callback)
		{
			callback.UpdateUIGun();
		}
	}
	
	public void ShowUIGun(int index)
	{
		int i = 0;
		while (uiGuns != null && i < uiGuns.Length)
		{
			UIGunEffect config = uiGuns[i];
			if (null == config)
			{
				++i;
				continue;
			}
			config.Gun.SetActive(i + 1 == index);
			if (i + 1 == index)
			{
				if (config.eff_level_1) config.eff_level_1.SetActive(true);
				// The level-2 effect shows only if item 1100 + i reports its level reached; i is
				// 0-based, so the kind is i + 1.
				if (config.eff_level_2) config.eff_level_2.SetActive(GunManager.instance.GetGunDataByItemID(1100 + i).GetIsReachSpecifiedLevel());
			}
			++i;
		}
	}
	
	public void ShowGameGun(int index)
	{
		for (int i = 0; i < GunConfigs.Length; ++i)
		{
			PlayerGunConfig config = GunConfigs[i];
			config.Gun.SetActive(i + 1 == index);
			// In test mode only the gun model is switched.
			if (i + 1 == index && !Utils.IsTestMode())
			{
				if (config.eff_level_1) config.eff_level_1.SetActive(true);
				if (config.eff_level_2) config.eff_level_2.SetActive(GunManager.instance.GetGunDataByItemID(1100 + i).GetIsReachSpecifiedLevel());
			}
		}
	}
}

[System.Serializable]
public class PlayerGunConfig
{
	public string Name;

	public GameObject Gun;
	public GameObject Bullet;
	public Transform Point;
	public GameObject effect;
	public GameObject eff_level_1;
	public GameObject eff_level_2;
}

[System.Serializable]
public class UIGunEffect : PlayerGunConfig
{
}
