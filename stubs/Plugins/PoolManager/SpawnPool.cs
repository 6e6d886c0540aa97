// Plug-in stand-in for the PoolManager pool plug-in: a pool of instances per prefab. Spawning reuses a
// despawned instance (or makes one), places it and broadcasts OnSpawned; despawning broadcasts OnDespawned,
// puts it back under the pool and deactivates it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    public string poolName = "";
    public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

    private readonly List<PrefabPool> m_prefabPools = new List<PrefabPool>();

    public Transform group
    {
        get { return transform; }
    }

    private void OnDestroy()
    {
        PoolManager.Pools.Remove(this);
    }

    /// <summary>Adds a prefab's pool and makes its preloaded, inactive instances.</summary>
    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        prefabPool.spawnPool = this;
        m_prefabPools.Add(prefabPool);
        prefabPool.PreloadInstances();
    }

    /// <summary>setActive false leaves the instance inactive for the caller to show; sendMessage broadcasts OnSpawned.</summary>
    public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, bool setActive, bool sendMessage)
    {
        Transform inst = m_prefabPools.Find(p => p.prefab == prefab).SpawnInstance(pos, rot, setActive);
        if (sendMessage)
        {
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
        }
        return inst;
    }

    /// <summary>sendMessage broadcasts OnDespawned; reparent puts the instance back under the pool.</summary>
    public void Despawn(Transform instance, PrefabPool prefabPool, bool sendMessage, bool reparent)
    {
        if (!prefabPool.IsSpawned(instance))
        {
            Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " is not a spawned instance of this pool");
            return;
        }
        if (sendMessage)
        {
            instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
        }
        if (reparent && instance.parent != group)
        {
            instance.SetParent(group, true);
        }
        prefabPool.DespawnInstance(instance);
    }

    /// <summary>Despawns after the given seconds, unless the instance was despawned meanwhile.</summary>
    public void Despawn(Transform instance, float seconds, PrefabPool prefabPool)
    {
        StartCoroutine(DespawnAfterSeconds(instance, seconds, prefabPool));
    }

    private IEnumerator DespawnAfterSeconds(Transform instance, float seconds, PrefabPool prefabPool)
    {
        yield return new WaitForSeconds(seconds);
        if (instance && prefabPool.IsSpawned(instance))
        {
            Despawn(instance, prefabPool, true, true);
        }
    }
}
