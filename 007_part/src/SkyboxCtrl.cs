/*
 * Keeps the skybox object centred on the player, after movement, each frame.
 */
using UnityEngine;

public class SkyboxCtrl : MonoBehaviour
{
    public Transform tr;

	// Use this for initialization
	void Start () {
        tr = transform;
	}
    void LateUpdate()
    {
        tr.position = PlayerControl.Instance.trans.position;
    }
}
