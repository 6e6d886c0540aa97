/*
 * Attaches a single integer id to a GameObject as a component.
 */
using UnityEngine;

public class CameraAdjustTool : MonoBehaviour {

	public int id;
}
