/*
 * Serializable description of one placed build: name, local transform, component settings.
 */
using UnityEngine;
[System.Serializable]
public class BuildInfo
{
	public string				buildName;

	public Vector3				localPosition;
	public Vector3				localRotation;
	public Vector3				localScale;
	public BuildComponentInfo	buildCompInfo;
}
