/*
 * Tags a pooled instance with its pool name and prefab id, plus a flag that LTPoolManager.Despawn
 * checks so a second return of the same object is ignored.
 */
using UnityEngine;

public class LTPoolComponent : MonoBehaviour
{
    [UniName("对象池名称", false, enable = false)]
    public string pool;

    [UniName("预制体ID", false, enable = false)]
    public int id;

    [HideInInspector]
    public bool isDespawned = false;
    
    public string PoolName
    {
        get { return pool; }
        set { pool = value; }
    }

    public int PrefabId
    {
        get { return id; }
        set { id = value; }
    }

    public void OnDisable()
    {
    }
}
