using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene object of a record array in the level editor; its children are the elements' proxies.
/// </summary>
public class DataSerializableArrayBehavior : MonoBehaviour
{
    /// <summary>
    /// The proxies in the order of the children, which is the order of the array.
    /// </summary>
    public DataSerializableProxyBehavior[] GetSortedProxies()
    {
        List<DataSerializableProxyBehavior> proxies = new List<DataSerializableProxyBehavior>();
        foreach (Transform child in transform)
        {
            DataSerializableProxyBehavior proxy = child.GetComponent<DataSerializableProxyBehavior>();
            if (proxy != null)
            {
                proxies.Add(proxy);
            }
        }
        return proxies.ToArray();
    }
}
