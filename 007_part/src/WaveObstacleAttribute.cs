/*
 * Bobs a transform vertically by sampling WaterClip at time plus world x+z and adding the local y
 * stored by Init. Init must run before Update.
 */
using System;
using UnityEngine;

[Serializable]
public class WaveObstacleAttribute {
	public float swing=0.5f;
	public AnimationCurve WaterClip;
	
	private Vector3 TempPos;
	private Transform Self;
	Keyframe[] ks;
	public void Init(Transform tr)
	{
		Self=tr;
		TempPos=Self.localPosition;
	}
	
	public void Update()
	{
		Self.localPosition=new Vector3(Self.localPosition.x,
					WaterClip.Evaluate(Time.time+(Self.position.z+Self.position.x))+TempPos.y,
					Self.localPosition.z);
		
	}
}
