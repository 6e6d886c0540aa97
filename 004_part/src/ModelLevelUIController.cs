/*
 * Static slot for the ModelLevelInterface that panels call for sprites, purchases and pop-ups;
 * callers use it without a null check.
 */
using UnityEngine;

public class ModelLevelUIController
{
    private static ModelLevelInterface modelLevelImpl;

    public static ModelLevelInterface ModelLevelImpl
    {
        get { return modelLevelImpl; }
        set { modelLevelImpl = value; }
    }
}
