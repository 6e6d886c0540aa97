using UnityEngine;

public static class HowinGameObjectUtil
{
    /// <summary>
    /// The object's component of that type, added when it has none.
    /// </summary>
    public static T GetComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }
}
