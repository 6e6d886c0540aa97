/*
 * Hides the coin sprite, waits for the "flashlight" particle system's duration, then destroys the
 * whole object.
 */
using UnityEngine;
using System.Collections;

public class FlyDaiBi : MonoBehaviour 
{
	void FlyAniEnd()
    {
		StartCoroutine(DoFlyAniEnd());
	}
	IEnumerator DoFlyAniEnd()
    {
		gameObject.transform.FindChild("daibi_sprite").gameObject.SetActive(false);
		// Waiting for the particle duration lets the flash finish playing before the object is
		// removed.
		yield return new WaitForSeconds(gameObject.transform.FindChild("flashlight").GetComponent<ParticleSystem>().duration);
		GameObject.Destroy(gameObject);
	}
}
