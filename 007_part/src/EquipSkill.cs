/*
 * Swaps the main camera's background colour, culling mask and field of view for a preset and back,
 * and computes a point that orbits a target. ChangeCameraAttribute must run before
 * ResetCameraAttribute, because the reset reapplies the snapshot that the change call takes.
 */
using UnityEngine;

public class EquipSkill : MonoBehaviour {
	public static EquipSkill instance;

	public Transform target;
	public float height;
	public float radius;
	public float timeIn;
	public float timeOut;

	private float curTime;
	public CameraAttribute cameraAttribute;
	private CameraAttribute tmpAttribute;

	private bool startGame;
	private bool isRotateIn;
	LayerMask uiCameraLayer;
	
	void Awake () {
		instance = this;	
	}
	/// <summary>
	/// The current values are captured before the preset is applied; reversing these two steps
	/// would save the preset instead of the previous look.
	/// </summary>
	public void ChangeCameraAttribute(){
		tmpAttribute = GetCameraAttribute();
		SetCameraAttribute(cameraAttribute);
	}
	/// <summary>
	/// Before any ChangeCameraAttribute call, tmpAttribute is still null, so this fails when it
	/// reads the attribute's fields.
	/// </summary>
	public void ResetCameraAttribute(){
		SetCameraAttribute(tmpAttribute);
	}
	CameraAttribute GetCameraAttribute(){
		CameraAttribute attr = new CameraAttribute();
		attr.backgroundColor = Camera.main.backgroundColor;
		attr.cullingMask = (LayerMask)Camera.main.cullingMask;
		attr.fieldOfView = Camera.main.fieldOfView;
		return attr;
	}
	void SetCameraAttribute(CameraAttribute attribute){
		Camera.main.backgroundColor = attribute.backgroundColor;
		Camera.main.cullingMask = attribute.cullingMask;
		Camera.main.fieldOfView = attribute.fieldOfView;
	}
	public Vector3 GetCameraPosition(){
		// Rotates the target's forward by 180 × percent around Y and scales it by radius, then
		// lifts the point by height. For example, with height 2, radius 5 and percent 0.5, the
		// point is 2 up and 5 to the target's right.
		return target.position + Vector3.up * height + target.rotation * Quaternion.Euler(0,180 * GetPercent(),0) * Vector3.forward * radius;
	}
	float GetPercent(){
		// Divides by timeIn while rotating in and by timeOut otherwise.
		return curTime / (isRotateIn ? timeIn : timeOut);
	}
}
