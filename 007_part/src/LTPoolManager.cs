/*
 * Preloads pooled prefabs for a level, then hands out and takes back instances by pool name and
 * prefab id. Initalize starts the LoadPoolConfig coroutine, which fills poolDict through AddToPool
 * and AddSingleToPool one frame at a time; LoadSuccess then runs the caller's callback. Spawn
 * reads poolDict, loading a pool of three on a miss, and stamps the instance's LTPoolComponent.
 * Despawn reads that stamp to find the same pool again. Spawn_Editor skips pooling and
 * instantiates straight from Resources.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using ZPStudio;

[Serializable]
public class LTTuple<T1, T2>
{
    public LTTuple(T1 t1, T2 t2)
    {
        this.Item1 = t1;
        this.Item2 = t2;
    }

    public T1 Item1 { get; private set; }
    public T2 Item2 { get; private set; }
}

public class LTPoolManager : MonoBehaviour
{
    public delegate void LoadedCallBack();

    /// <summary>
    /// Set by Initalize and invoked once loading finishes, in LoadSuccess.
    /// </summary>
    private LoadedCallBack mCallback;

    /// <summary>
    /// Maps each pool name to its SpawnPool and to a table from prefab id to the PrefabPool
    /// registered for it; AddSingleToPool is the only method here that adds entries.
    /// </summary>
    public Dictionary<string, LTTuple<SpawnPool, Dictionary<int, PrefabPool>>> poolDict = new Dictionary<string, LTTuple<SpawnPool, Dictionary<int, PrefabPool>>>();

    public RuntimeAnimatorController petAniamtorController;

    /// <summary>
    /// Spawned instances first appear at this far-off point, and callers move them into place.
    /// </summary>
    public Vector3 InitInvalidPos = new Vector3(-9999,-9999,-9999);

    #region Instance
    private static LTPoolManager mInstance = null;

    /// <summary>
    /// Looked up lazily from the "Managers/LTPool" object; if that object is missing this returns
    /// null, and the lookup runs again on the next access.
    /// </summary>
    public static LTPoolManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = GameObject.Find("Managers/LTPool");
                if (go != null)
                {
                    mInstance = go.GetComponent<LTPoolManager>();
                }
            }
            return mInstance;
        }
    }

    #endregion

    #region 加载配置表，初始化预加载对象

    /// <summary>
    /// 初始化预加载对象
    /// </summary>
    public void Initalize(LoadedCallBack call)
    {

        mCallback = call;

        // Live enemies are removed before the pools are rebuilt.
        EnemyManager.Instance.RemoveAll();

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            LTExportMapUtils.ExportAll(false);
        }

		// Loading progress is set to 0.7 here and raised to 0.9 by LoadSuccess.
		AssetManager.instance.loadedAssetPercent = 0.7f;
		StartCoroutine("LoadPoolConfig");
    }

    private void LoadSuccess()
    {
		AssetManager.instance.loadedAssetPercent = 0.9f;

        if (null != mCallback) mCallback();

        // After the callback runs, assets left unreferenced are unloaded and a garbage collection
        // is forced.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public GameObject Spawn(string poolName, string prefabName)
    {
        XMLPrefab config = XMLManager.Instance.GetXMLPrefab(poolName, prefabName);
        // Returns null when the prefab name is not found for that pool.
        if (null == config) return null;

        return Spawn(poolName, config.index);
    }

    public GameObject Spawn(string poolName, int prefabId, bool setActive = true)
    {
        // A missing pool or prefab is loaded on demand with a preload of three and logged as an
        // error, and then the spawn goes ahead.
        if (!poolDict.ContainsKey(poolName))
        {
            AddSingleToPool(poolName, prefabId, 3);
            Logger.Error("the prefab doesn't exist in pool dict, pool = {0}, index = {1}", poolName, prefabId);
        }

        SpawnPool pool = poolDict[poolName].Item1;
        Dictionary<int, PrefabPool> dict = poolDict[poolName].Item2;

        if (!dict.ContainsKey(prefabId))
        {
            AddSingleToPool(poolName, prefabId, 3);
            Logger.Error("the prefab doesn't exist in pool dict, pool = {0}, index = {1}", poolName, prefabId);
        }

        // If the on-demand load failed, dict lacks prefabId and the lookup throws; that and any
        // spawn error are caught and become a null return.
        try
        {
            GameObject go = pool.Spawn(dict[prefabId].prefab, InitInvalidPos, Quaternion.identity,setActive,true).gameObject;
            // The pool name and id written here are what Despawn later reads to send the object
            // back.
            LTPoolComponent com = go.GetComponentOK<LTPoolComponent>();
            com.PoolName = poolName;
            com.PrefabId = prefabId;
            com.isDespawned = false;
            return go;
        }
        catch (Exception)
        {
            Logger.Error("create prefab error : pool = {0}, index = {1}", poolName, prefabId);
            return null;
        }
    }

    public void Despawn(GameObject go,float delay = 0.0f)
    {
        LTPoolComponent ltPoolComponent = go.GetComponent<LTPoolComponent>();
        if (null != ltPoolComponent)
        {
            // The first call sets the flag and returns the object to its pool; later calls only
            // log, until Spawn clears the flag again.
            if (ltPoolComponent.isDespawned)
            {
                Logger.Info("this gameObject is Despawn already" + go.name);
                return;
            }

            ltPoolComponent.isDespawned = true; 
            Despawn(ltPoolComponent.PoolName, ltPoolComponent.PrefabId, go.transform,delay);
        }
        else
        {
            // Objects not spawned through this manager are destroyed instead of pooled.
            Logger.Error("this gameObject is not in LTPoolManager" + go.name);
            UnityEngine.Object.Destroy(go);
        }
    }

    public GameObject Spawn_Editor(string poolName, string prefabName)
    {
        XMLPrefab config = XMLManager.Instance.GetXMLPrefab(poolName, prefabName);
        if (null == config) return null;

        return Spawn_Editor(poolName, config.index);
    }

    /// <summary>
    /// Bypasses the pools: loads from Resources and instantiates a fresh copy without setting the
    /// LTPoolComponent fields that Despawn relies on.
    /// </summary>
    public GameObject Spawn_Editor(string poolName, int prefabId)
    {
        XMLPrefab config = XMLManager.Instance.GetXMLPrefab(poolName, prefabId);
        if (null == config)
        {
            Logger.Error("prefabId.xml hasn't item which pool = {0}, index = {1}", poolName, prefabId);
            return null;
        }

        return Instantiate(Resources.Load(poolName + "/" + config.path)) as GameObject;
    }

    IEnumerator LoadPoolConfig()
    {
        //子弹预加载
        AddToPool("Bullet", 10);
        // Each yield waits one frame, so preloading is spread across frames instead of one long
        // stall.
        yield return null;

        AddToPool("Weapon", 3);
        yield return null;

        //道具预加载
        AddToPool("PickUp", 3);
        yield return null;

        //宠物
        int index = PetManagerY.EquippedPetItemID - 31;
        AddSingleToPool("Pets/Model", index >= 0 ? index + 1 : 3, 1);
        yield return null;

        AddToPool("Particle", 3);
        yield return null;

        // The level comes from GameControl when the run started from the game, otherwise from the
        // saved MAP_ID.
        int levelId = GameControl.instance.isRunFromGame ? GameControl.instance.levelId : GameDataManager.getVali(G_DataType.MAP_ID);
        LTExportMapData data = DataSerializeManager.LoadFromFile<LTExportMapData>("PreloadingData/Level" + levelId) as LTExportMapData;
        // If this level has no preload file, loading ends after the fixed pools.
        if (null == data)
        {
            LoadSuccess();
            yield break;
        }

        for (int i = 0; i < data.DataList.Count; i++)
        {
            LTExportData ld = data.DataList[i];
            // Enemy entries always preload five instances whatever count the file gives; other
            // pools use the exported count.
            AddSingleToPool(ld.poolName, ld.index, ld.poolName == "Enemy" ? 5 : ld.count);
            yield return null;
        }

        // Waits one more frame before reporting success.
        yield return 1;

        LoadSuccess();
    }

    /// <summary>
    /// 初始化预加载对象
    /// </summary>
    private void AddToPool(string poolName, int initCnt)
    {
        // Every prefab entry whose pool matches gets its own prefab pool with the same preload
        // count.
        List<XMLPrefab> list = XMLManager.Instance.GetPrefabList();
        for (int i = 0; i < list.Count; i++)
        {
            XMLPrefab config = list[i];
            if (config.pool == poolName)
            {
                AddSingleToPool(poolName, config.index, initCnt);
            }
        }
    }

    private void AddSingleToPool(string poolName, int index, int initCnt)
    {
        SpawnPool pool = null;
        Dictionary<int, PrefabPool> dict = null;
        // A pool already in the PoolManager registry under this name is reused, otherwise one is
        // created; either way it is parented under this manager.
        if (!poolDict.ContainsKey(poolName))
        {
            pool = PoolManager.Pools.ContainsKey(poolName) ? PoolManager.Pools[poolName] : PoolManager.Pools.Create(poolName);
            pool.transform.parent = this.transform;
            dict = new Dictionary<int, PrefabPool>();
            poolDict.Add(poolName, new LTTuple<SpawnPool, Dictionary<int, PrefabPool>>(pool, dict));
        }
        else
        {
            pool = poolDict[poolName].Item1;
            dict = poolDict[poolName].Item2;
        }

        // A missing config, a failed create, or an index already in dict throws inside the try and
        // is only logged as a warning; steps done before the throw are kept.
        XMLPrefab config = XMLManager.Instance.GetXMLPrefab(poolName, index);
        try
        {
            PrefabPool p = CreatePrefabPool(config,initCnt);
            // A null p, from a prefab not found in Resources, is not registered with the pool but
            // is still stored in dict under the index.
            if (null != p && !pool._perPrefabPoolOptions.Contains(p))
            {
                pool._perPrefabPoolOptions.Add(p);
                pool.CreatePrefabPool(p);
            }
            dict.Add(index, p);
        }
        catch (Exception)
        {
            Logger.Warning("init prefab error : pool = {0}, index = {1}", poolName, index);
        }
    }

    private PrefabPool CreatePrefabPool(XMLPrefab config,int initCnt)
    {
        // Prefabs load from Resources at "pool/path", the same path Spawn_Editor uses.
        GameObject prefab = Resources.Load(config.pool + "/" + config.path) as GameObject;
        if (null == prefab)
            return null;

        prefab.GetComponentOK<LTPoolComponent>();
        // preloadAmount takes initCnt, the number of instances the pool prepares.
        return new PrefabPool(prefab.transform) { preloadAmount = initCnt };
    }

    private void Despawn(string poolName,int prefabId,Transform tr,float delay)
    {
        // An unknown pool or id returns without despawning; the caller has already set
        // isDespawned, so the object stays where it is.
        if (!poolDict.ContainsKey(poolName))
            return;

        SpawnPool pool = poolDict[poolName].Item1;
        Dictionary<int, PrefabPool> dict = poolDict[poolName].Item2;

        if (!dict.ContainsKey(prefabId))
            return;

        // Any delay above Mathf.Epsilon uses the delayed overload; a zero delay despawns at once.
        if (delay > Mathf.Epsilon)
        {
            pool.Despawn(tr,delay,dict[prefabId]);
        }
        else
        {
            pool.Despawn(tr, dict[prefabId],true,true);
        }
    }
    #endregion
}
