/*
 * Abstract per-state behaviour component for a character; subclasses override the empty movement,
 * acceleration, bounce and input hooks. Awake caches the sibling Character and
 * CharacterController, and Init must run before anything that reads Self. All instances share one
 * static speed multiplier that eases toward a target each update.
 */
using UnityEngine;

public abstract class CharacterState : MonoBehaviour
{

	[HideInInspector]
	public Transform Self;
	[HideInInspector]
	public Character character;
	[HideInInspector]
	public CharacterController characterController;
    
	/// <summary>
	/// Static, so every state on every character reads and writes the same value.
	/// </summary>
	public static float speedMultiplier;
	public float shiftSpeed = 20;
	public bool canControl = true;

	
	protected CharacterState(){}

	public void Awake(){
		this.character = this.GetComponent<Character> ();
		this.characterController = this.GetComponent<CharacterController>();
	}

	public virtual void Init(){
		this.Self = this.transform;
	}

	public virtual void Move(){}
	
	public virtual void StartAcc(float accTime,CameraParameterRecorder recorder,bool speedUp){}

	public virtual void StopAcc(){}

	public virtual void BounceToPosition(Vector3 start ,Vector3 target, float speedX, float gravity,CameraParameterRecorder recorder){}

	public virtual void HandleCriticalHit(){}

	public virtual void HandleDoubleTap(){}

	public virtual void HandleSwipe(SwipeDir swipeDir){
	}

	/// <summary>
	/// Counts down the character's roll timer each frame and clears the roll flag once it goes
	/// below zero.
	/// </summary>
	public virtual void UpdateLate()
	{
		if (character.isRoll) {
			character.rollTime -= Time.deltaTime;
			if (character.rollTime < 0)
			{
				character.isRoll = false;
			}
		}
	}

	public virtual Vector3 GetMoveDirect(){
		return Vector3.forward;
	}


	/// <summary>
	/// Lerp by Time.deltaTime closes that fraction of the gap each call: from 0.5 toward 1 with
	/// deltaTime 0.02 it gives 0.51. While flying, the target is the character's fly multiplier and
	/// the argument is ignored.
	/// </summary>
	public virtual void UpdateSpeedMultiper (float target = 1f)
	{

		if (character.isFly) {
			speedMultiplier = Mathf.Lerp (speedMultiplier, character.flySpeedMultiplier, Time.deltaTime);
		} else {
			speedMultiplier = Mathf.Lerp (speedMultiplier, target, Time.deltaTime);
		}
	}
	
	public virtual bool PauseActiveModifiers {
		get {
			return false;
		}
	}

    public virtual void UpdateTrackInfo(ref EnemyTrackInfo info)
    {
    }
}
