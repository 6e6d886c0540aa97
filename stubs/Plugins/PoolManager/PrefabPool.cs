// Plug-in stand-in for the PoolManager pool plug-in: one prefab's spawned and despawned instances.
using System.Collections.Generic;
using UnityEngine;

public class PrefabPool
{
    public Transform prefab;
    public int preloadAmount = 1;
    public SpawnPool spawnPool;

    private readonly List<Transform> m_spawned = new List<Transform>();
    private readonly List<Transform> m_despawned = new List<Transform>();

    public PrefabPool(Transform prefab)
    {
        this.prefab = prefab;
    }

    internal bool IsSpawned(Transform instance)
    {
        return m_spawned.Contains(instance);
    }

    internal void PreloadInstances()
    {
        while (m_spawned.Count + m_despawned.Count < preloadAmount)
        {
            Transform inst = SpawnNew(Vector3.zero, Quaternion.identity);
            inst.gameObject.SetActive(false);
            m_spawned.Remove(inst);
            m_despawned.Add(inst);
        }
    }

    private Transform SpawnNew(Vector3 pos, Quaternion rot)
    {
        Transform inst = Object.Instantiate(prefab, pos, rot);
        inst.name += (m_spawned.Count + m_despawned.Count + 1).ToString("000");
        inst.SetParent(spawnPool.group, true);
        m_spawned.Add(inst);
        return inst;
    }

    /// <summary>The first despawned instance that still exists, or a new one; placed, and active or not as asked.</summary>
    internal Transform SpawnInstance(Vector3 pos, Quaternion rot, bool setActive)
    {
        m_despawned.RemoveAll(t => !t);
        Transform inst;
        if (m_despawned.Count > 0)
        {
            inst = m_despawned[0];
            m_despawned.RemoveAt(0);
            m_spawned.Add(inst);
            inst.position = pos;
            inst.rotation = rot;
        }
        else
        {
            inst = SpawnNew(pos, rot);
        }
        inst.gameObject.SetActive(setActive);
        return inst;
    }

    internal void DespawnInstance(Transform instance)
    {
        m_spawned.Remove(instance);
        m_despawned.Add(instance);
        instance.gameObject.SetActive(false);
    }
}
