/*
 * Pools objects instead of destroying them. DestroyObject deactivates an object and appends it to
 * a list keyed by a GameObject, either at once or after a delay run as a coroutine. The dictionary
 * is static, so all helper instances share the same pools.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class UIBufferHelper : MonoBehaviour
{
    public static Dictionary<GameObject, List<GameObject>> s_dictPoor = new Dictionary<GameObject, List<GameObject>>();

    public void DestroyObject(GameObject obj, GameObject key,float duration)
    {
        StartCoroutine(DestroyObject1(obj, key, duration));
    }

    IEnumerator DestroyObject1(GameObject obj, GameObject key,float duration)
    {
        yield return new WaitForSeconds(duration);
        DestroyObject(obj, key);
    }

    public void DestroyObject(GameObject obj, GameObject key)
    {
        // A null object is ignored and never enters a pool.
        if (obj != null)
        {
            obj.SetActive(false);
            getListPoor(key).Add(obj);
        }
    }

    /// <summary>
    /// Creates an empty list the first time a key is requested, so callers always receive a list.
    /// </summary>
    public static List<GameObject> getListPoor(GameObject key)
    {
        if (!s_dictPoor.ContainsKey(key))
        {
            s_dictPoor.Add(key, new List<GameObject>());
        }
        return s_dictPoor[key];
    }
}
