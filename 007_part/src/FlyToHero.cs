/*
 * Moves a pickup to the player and applies it on arrival. Initalize reads FlyConfig and builds a
 * DOTween sequence: rise by heightOffset over heightTime, hover for airTime, then switch to Chase.
 * FixedUpdate acts only in Chase. An Item fires a skill and is destroyed. A Weapon swaps the
 * player's gun for ten seconds, then restores the previous gun.
 */
using UnityEngine;
using ZPStudio;
using DG.Tweening;

public class FlyToHero : MonoBehaviour 
{
	public enum Kind
	{
		None = 0,
		/// <summary>
		/// Lower-case alias with the same value as None.
		/// </summary>
		none = None,
		Weapon = 1,
		Item = 2,
	}

	enum STATE
	{
		None = 0,
		Chase = 1,
	}

	Kind KindId;
	int SubsetId;
	Transform Target;
	Transform Trans;
	STATE curState;
	FlyConfig config;
	public float curTime;

	public void Initalize(Kind kind, int id)
	{
		config = this.gameObject.GetComponent<FlyConfig>();

		Target = PlayerControl.Instance.trans;
		Trans = transform;
		KindId = kind;
		SubsetId = id;
		curTime = 0f;
		curState = STATE.None;
		
		// The chase does not start until the sequence callback sets Chase, so this frame only
		// turns and rises.
		Trans.LookAt(Target);
		Sequence seq = DOTween.Sequence();
		seq.Append(Trans.DOMoveY(Trans.position.y + config.heightOffset, config.heightTime));
		seq.AppendInterval(config.airTime);
		seq.AppendCallback(() => {
			curState = STATE.Chase;
		});
	}

	void FixedUpdate()
	{
		if (null == Target || !Target.gameObject.activeSelf)
		{
			return;
		}

		if (curState != STATE.Chase)
		{
			return;
		}

		curTime = curTime + Time.deltaTime;
		// The lerp factor is the accumulated chase time, so the object closes a growing share of
		// the gap each step. Once curTime reaches 1, Lerp clamps and the object snaps onto the
		// point one unit along the player's up.
		Trans.position =  Vector3.Lerp(Trans.position, Target.position + Target.up, curTime);

		float dis = Vector3.Distance(Trans.position, Target.position + Target.up);
		if (dis < 1.0f)
		{
			// Clearing Target makes the first check in FixedUpdate return from now on, so arrival
			// is handled only once.
			Target = null;
			if (KindId == Kind.Item)
			{
				UseSkill();
				Destroy(this.gameObject);
			}
			else if (KindId == Kind.Weapon)
			{
				// The object is parked at the pool's invalid position instead of being destroyed,
				// because the delayed callback below still destroys it. If the player already
				// holds this gun, nothing beyond this move happens.
				Trans.position = LTPoolManager.Instance.InitInvalidPos;
				// The previous gun id is captured here so the ten-second callback can switch back
				// to it.
				int currentId = BulletCreateUtils.Instance.CurrentKind;
				if (currentId != SubsetId)
				{
					ChangeGun(SubsetId);
					if(GameRunUI.instance)
					{
						GameRunUI.instance.HideChangeGunButton();
						GunManager.instance.SetTrialGunItemID(SubsetId);
						LevelModelManager.Instance.PreTrialGunId = currentId;
					}
					BackgroundWorker.Instance.Play(10.0f, delegate
					{
						ChangeGun(currentId);
						if(GameRunUI.instance) GameRunUI.instance.ShowChangeGunButton();
						// -1 marks that no trial gun is active.
						LevelModelManager.Instance.PreTrialGunId = -1;
						Destroy(this.gameObject);
					});
				}
			}
		}
	}

	void UseSkill()
	{
		SkillController.Instance.UseSkillData((ItemIDCustom)SubsetId);
	}

	void ChangeGun(int gunId)
	{
		BulletCreateUtils.Instance.WaitToChangeKind = gunId;
		GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.ChangeGun,0));
	}
}
