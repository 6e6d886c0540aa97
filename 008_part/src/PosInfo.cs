/*
 * Serializable size, position and rotation used as placement data.
 */
using UnityEngine;

[System.Serializable]
public class PosInfo
{
    public float size = 0f;
    public Vector3 pos = Vector3.zero;
    public Vector3 rotate = Vector3.zero;
}
