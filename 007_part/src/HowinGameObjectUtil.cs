/*
 * Exposes go.GetComponentOK<T>() as a static call that takes the GameObject as its argument.
 */
using UnityEngine;

public static class HowinGameObjectUtil
{
    public static T GetComponent<T>(GameObject go) where T : MonoBehaviour
    {
        return go.GetComponentOK<T>();
    }
}
