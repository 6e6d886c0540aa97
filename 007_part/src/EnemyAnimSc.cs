/*
 * Sets the speed and wrap mode of two optional clips on Start, then PlayAnims cross-fades to the
 * clip chosen by PlayID.
 */
using UnityEngine;

public class EnemyAnimSc : MonoBehaviour {

	[System.Serializable]
	public class enemyAnim{
		public AnimationClip Swim;
		public animValue SwimValue;
		public AnimationClip Eat;
		public animValue EatValue;
	}

	public enemyAnim EnemyAnim;

	/// <summary>
	/// 1 plays Swim and 2 plays Eat; any other value makes PlayAnims do nothing.
	/// </summary>
	public int PlayID;

	Animation Self;

	// Use this for initialization
	void Start () {
		Self = GetComponent<Animation> ();

		AnimSet ();

	}

	/// <summary>
	/// Unassigned clips are skipped, and each animation state is looked up by its clip's name.
	/// </summary>
	void AnimSet(){
		if (EnemyAnim.Swim) {
			Self [EnemyAnim.Swim.name ].speed = EnemyAnim.SwimValue.speed;
			Self [EnemyAnim.Swim.name ].wrapMode = EnemyAnim.SwimValue.wrapMode;
		}

		if (EnemyAnim.Eat) {
			Self [EnemyAnim.Eat.name ].speed = EnemyAnim.EatValue.speed;
			Self [EnemyAnim.Eat.name ].wrapMode = EnemyAnim.EatValue.wrapMode;
		}
	}

	public void PlayAnims(){
		
		if (PlayID == 1 && EnemyAnim.Swim) {
			// Swim blends in over 0.4 seconds, while Eat blends in over 0.2.
			Self.CrossFade (EnemyAnim.Swim.name, 0.4f);
		}
		if (PlayID == 2 && EnemyAnim.Eat) {
			Self.CrossFade (EnemyAnim.Eat.name, 0.2f);
		}
	}
}
