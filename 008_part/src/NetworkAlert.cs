/*
 * Button handlers that hide the no-network alert panel; confirming and closing do the same thing.
 */
using ZPStudio;
using Howin;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkAlert : MonoBehaviour
{

    public void OnConfirm()
    {
        UIManager.instance.HidePanel("NoNetworkAlertView");
    }

    public void OnClose()
    {
        OnConfirm();
    }
}
