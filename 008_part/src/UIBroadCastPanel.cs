/*
 * Deactivates the panel's own GameObject whenever OnPlayEnd is called.
 */
using UnityEngine;

public class UIBroadCastPanel : MonoBehaviour
{
    void OnPlayEnd()
    {
        gameObject.SetActive(false);
    }
}
