/*
 * Forwards gun show, hide and change events to the BulletCreateUtils on the same object,
 * remembering which gun view was last shown so UpdateUIGun can reapply it.
 */
using UnityEngine;

public class AnimatorCallBack : MonoBehaviour {

    BulletCreateUtils utils;
    private bool IsInShowGun = false;
	// Use this for initialization
	void Awake () {
        utils = gameObject.GetComponent<BulletCreateUtils>();
	}
    //更换武器成功
    public void ChangeGunSuccess()
    {
        utils.ChangeGunSuccess();
    }
    public void UpdateUIGun() {
        if(IsInShowGun)Animator_ShowUIGun();
        else Animator_HideUIGun();
    }
    /// <summary>
    /// 播放动画，展示UI武器，
    /// </summary>
    public void Animator_ShowUIGun()
    {
        IsInShowGun = true;
        utils.ShowUIGun(utils.CurrentKind);
        // The UI gun and the game gun are toggled together, with -1 passed for the one not shown.
        utils.ShowGameGun(-1);
    }
    /// <summary>
    /// 播放动画，隐藏UI武器
    /// </summary>
    public void Animator_HideUIGun()
    {
        IsInShowGun = false;
        utils.ShowUIGun(-1);
        utils.ShowGameGun(utils.CurrentKind);
    }

}
