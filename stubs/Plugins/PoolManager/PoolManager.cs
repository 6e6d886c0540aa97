// Plug-in stand-in for the PoolManager pool plug-in: the registry of spawn pools by name. A pool is registered
// when it is created and leaves when it is destroyed.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> m_pools = new Dictionary<string, SpawnPool>();

    public SpawnPool this[string key]
    {
        get { return m_pools[key]; }
    }

    public bool ContainsKey(string poolName)
    {
        return m_pools.TryGetValue(poolName, out SpawnPool pool) && pool;
    }

    /// <summary>A new object named "&lt;poolName&gt;Pool" holding the new pool.</summary>
    public SpawnPool Create(string poolName)
    {
        GameObject owner = new GameObject(poolName + "Pool");
        SpawnPool pool = owner.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        m_pools[poolName] = pool;
        return pool;
    }

    internal void Remove(SpawnPool pool)
    {
        if (m_pools.TryGetValue(pool.poolName, out SpawnPool registered) && ReferenceEquals(registered, pool))
        {
            m_pools.Remove(pool.poolName);
        }
    }
}
