/*
 * Keeps a login flag persisted through PlayerUtils under "HasLogin". Awake clears it, and
 * LoginQHSuccess sets it and refreshes ChannelButton.
 */
using UnityEngine;

public class ActivitysInterface : MonoBehaviour {

    public static bool s_isLogin
    {
        get { return PlayerUtils.GetInt("HasLogin", 0) == 1; }
        set { PlayerUtils.Save("HasLogin",value?1:0); }
    }
    
	// Use this for initialization
    void Awake()
    {
        PlayerUtils.Save("HasLogin", 0);
    }

    public void LoginQHSuccess()
    {
        PlayerUtils.Save("HasLogin", 1);
        ChannelButton.RefreshButton();
    }
}
