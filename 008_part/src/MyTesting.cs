/*
 * Editor context-menu action that opens the ship upgrade view for the current ship configuration.
 */
using ZPStudio;
using DG.Tweening;
using UnityEngine;

public class MyTesting : MonoBehaviour
{
    public int level;

    [ContextMenu("Test")]
    void test()
    {
        UIShipUpgrade.Show(GameHelper.getDataCurrent(ShipManager.instance) as ShipConfig);
    }
}
