/*
 * Shows the physical point count and recovery countdown, refreshing every 0.2 seconds in a
 * coroutine that runs while the object is enabled. Once ModelLevelManager reports permanent
 * status, it shows fixed text, clears the timer, shows the button and stops refreshing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UI_Physical : MonoBehaviour
{
	public Text physicalPoint;
	public Text remainTime;
	public Transform button;

	void OnEnable ()
	{
		// Started by string name so StopCoroutine with the same name can stop it.
		StartCoroutine ("showPhysicalMessage");
		if (ModelLevelManager.instance.isPermanent ()) {
			stopUpdatePhysicalMessage();
		}
	}

	public void OnClickBuyPhysicalButton()
	{
		UI_ModelLeveBuyPhysicalPanel.Show ();
	}

	private void stopUpdatePhysicalMessage()
	{
		physicalPoint.text=ConstType.PERMANENT_PHYSICAL;
		remainTime.text="";
		button.gameObject.SetActive(true);
		StopCoroutine ("showPhysicalMessage");
	}


	IEnumerator showPhysicalMessage ()
	{
		while (true) 
		{	
			physicalPoint.text = "x" + ModelLevelManager.instance.getPhysicalNumber();
			// At the maximum count no recovery is pending, so the countdown is blanked.
			if(ModelLevelManager.instance.getPhysicalNumber()==ModelLevelManager.instance.getMaxPhysicalNumber())
			{
				remainTime.text="";
			}
			else
			{
				remainTime.text = ModelLevelManager.instance.getRemainTimeForRecoverPhysicalString ();
			}
			if(ModelLevelManager.instance.isPermanent())
				stopUpdatePhysicalMessage();
			yield return new WaitForSeconds (0.2f);
		}
	}

	public void OnDisable ()
	{
		StopCoroutine ("showPhysicalMessage");
	}

}
