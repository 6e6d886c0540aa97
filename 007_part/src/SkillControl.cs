/*
 * Manages a timed shield on the character. Both equip methods go through EquipShield, which resets
 * the timer, sets character.isShield and replaces the particle object. Update advances the timer
 * only while the game is Running and ends the shield once the timer reaches shieldDuration.
 */
using UnityEngine;

public class SkillControl : MonoBehaviour
{
    private CharacterControl characterCtrl;
    private Transform trans;

    public GameObject ShieldPrefab;
    private GameObject shieldParticle;

    public GameObject deathGonEffectPrefab;


    private bool isInit = false;

    public float shieldTime = 0;
    /// <summary>
    /// With a duration of 10, the shield ends on the first running frame where the accumulated
    /// deltaTime reaches 10 seconds. Paused time is not counted.
    /// </summary>
    public float shieldDuration = 10;

    public void Awake()
    {
        trans = transform;
        characterCtrl = GetComponent<CharacterControl>();
    }

    public void init()
    {        
        isInit = true;
    }


    public bool IsHasShield()
    {
        // Presence is judged by the particle object, not by character.isShield.
        return shieldParticle != null;
    }

    private void EquipShield(float duration)
    {     
        shieldDuration = duration;
        shieldTime = 0;
        characterCtrl.character.isShield = true;

        // Re-equipping replaces any existing particle, so only one shield effect exists at a time.
        if (shieldParticle != null) Destroy(shieldParticle);
        shieldParticle = GameObject.Instantiate(ShieldPrefab);
        shieldParticle.transform.parent = trans;
        shieldParticle.transform.localPosition = new Vector3(-1.175018e-07f, 1.344064f, 1.175018e-07f);
        shieldParticle.transform.localRotation = Quaternion.identity;
        shieldParticle.SetActive(true);
    }

    public void EquipItemShield(float duration)
    {
        EquipShield(duration);
        characterCtrl.character.shieldItemCount = 1;
    }

    public void EquipRoleShield(float duration, int count)
    {
        EquipShield(duration);
        characterCtrl.character.shieldRemainCount = count;
    }

    public void DestroyShield()
    {
        characterCtrl.character.isShield = false;
        // Unlike EndShield, this also clears the remaining role-shield count.
        characterCtrl.character.shieldRemainCount = 0;
        if (shieldParticle != null) Destroy(shieldParticle);        
    }
  
    void Update()
    {
        if (Master.GameState != GameState.Running) return;
        if (!isInit) init();
        if (characterCtrl.character.isShield)
        {
            shieldTime += Time.deltaTime;
            if (shieldTime >= shieldDuration) EndShield();
        }
    }
    private void EndShield()
    {
        characterCtrl.character.isShield = false;
        Destroy(shieldParticle);
    }
   
}
