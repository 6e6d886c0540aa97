/*
 * Exposes the most recently awakened alert view through a static field and hides the no-network
 * panel when it is closed.
 */
using ZPStudio;
using Howin;
using UnityEngine;
using UnityEngine.UI;

public class NoNetworkAlertViewUI : MonoBehaviour
{
    public static NoNetworkAlertViewUI instance;

    void Awake()
    {
        instance = this;

    }
    public void OnClose()
    {
        UIManager.instance.HidePanel("NoNetworkAlertView");
    }
}
