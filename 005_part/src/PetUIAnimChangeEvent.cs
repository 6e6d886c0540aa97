/*
 * Game event, tagged evt_pet_ui_anim_change, that carries a pet UI animation state.
 */
using UnityEngine;

public class PetUIAnimChangeEvent : GameEvent {

	public const string TAG = "evt_pet_ui_anim_change";
	
	public PetAnimState animState;
	
	public PetUIAnimChangeEvent(PetAnimState animState) : base(TAG) {
		this.animState = animState;
	}
	
}
