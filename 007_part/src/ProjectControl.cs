/*
 * Bootstrap object that survives scene loads. On Start it registers the rowing UI interface,
 * initialises config updates and applies the inspector log level and file-logging flag.
 */
using UnityEngine;

public class ProjectControl : MonoBehaviour
{
    public ZPStudio.Logger.LogType type = ZPStudio.Logger.LogType.CRITICAL;

    public bool isWriteLogToFile = false;

    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start () {
        ZPStudio.Logger.Info("ProjectCtrl Start.");
	    LTUIInterface.instance.SetUIInterface(new RowingUIGameInterface());
        ConfigUpdateManager.instance.Initialize();
        
        ZPStudio.Logger.SetLogType(type,isWriteLogToFile);
	}
}
