/*
 * Serializable camera settings: placement by distance, heights and shift angle, and rendering by
 * background colour, culling mask and field of view.
 */
using UnityEngine;
using ZPStudio;
using System;

[System.Serializable] 
public class CamareAttribute
{
	public string info;
	public float distance;
	public float height;
	public float lookAtHeight;
	public float shiftAngle;
}

[System.Serializable]
public class CameraAttribute
{
	public Color backgroundColor;
	public LayerMask cullingMask;
	public float fieldOfView;
}
