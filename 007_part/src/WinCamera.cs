/*
 * Drives a win-camera rig. PauseAnimation passes its camera's settings to CameraFollow, hides the
 * main camera and holds the clip at frame zero. PlayAnimation later runs the clip, and PlayHappy
 * marks the level finished.
 */
using UnityEngine;

public class WinCamera : MonoBehaviour
{
	private Animation ani;
	
	private Camera cam;
	
	[UniName("使用注视点")]
	public bool useTarget;
	
	[UniName("跟随主角")]
	public bool isFollowPlayer = true;
	
	Transform target;
	
	void Start()
	{
		ani = GetComponent<Animation>();
		cam = GetComponentInChildren<Camera>();
		
		// The look-at target is the follow camera's target, or else a child named "target".
		if(isFollowPlayer)
			target = CameraFollow.Instance.target;
		else
			target = transform.Find("target");
	}
	
	void LateUpdate()
	{
		if(useTarget)
			cam.transform.LookAt(target);
	}
	
	public void PauseAnimation()
	{
		// Components are fetched again so this also works if called before Start.
		ani = GetComponent<Animation>();
		cam = GetComponentInChildren<Camera>();
		
		CameraFollow.Instance.SetCameraParam(cam);
		
		Camera.main.gameObject.SetActive(false);
		
		// Setting time 0, playing, sampling and stopping poses the rig at the clip's first frame
		// without letting it run.
		ani[ani.clip.name].time = 0f;
		ani.Play(ani.clip.name);
		ani.Sample();
		ani.Stop();
	}
	
	public void PlayAnimation()
	{
		ani.Play(ani.clip.name);
	}

	public void PlayHappy()
	{
		LevelModelManager.Instance.isLevelFinish = true;
		LevelModelManager.Instance.PlayFinishAni();
	}
	void Account()
	{

	}
}
