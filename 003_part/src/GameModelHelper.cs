/*
 * Keeps a per-range registry of model prefabs, each range beginning at m_itemIDStart and holding
 * getCount() items. On Start it reads the shared model config, counts the items in the range, then
 * either fills m_dicModel from Resources and the asset-bundle cache (Intelligent) or downloads
 * every bundle (Manually). Loaded prefabs live in m_dicModel keyed by full item id, where a null
 * value counts as missing. loadModle later instantiates them, wrapped in m_prefab by item tag.
 * Downloads run as coroutines started by name so CancelDownLoadAsset can stop them, and listeners
 * hear each item id that finishes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameModelHelper : MonoBehaviour
{
	private const string c_pathName = "ModelAttr";

	//拿到图片路径
	public string prefabPathName;
	/// <summary>
	/// Format string with one {0} slot, filled with the config modelName or with the 1-based index
	/// in the range.
	/// </summary>
	public string modelPath;
	public string defaultModelPath;

	/// <summary>
	/// Registry of every helper keyed by its start id, filled in Awake; a second helper with the
	/// same start makes Add throw.
	/// </summary>
	private static Dictionary<ItemIDCustom, GameModelHelper> m_dicHelper = new Dictionary<ItemIDCustom, GameModelHelper>();
	/// <summary>
	/// Keyed by full item id; values may be null when a Resources path was missing, which HasModel
	/// treats as not loaded.
	/// </summary>
	protected Dictionary<int, GameObject> m_dicModel = new Dictionary<int, GameObject>();
	protected Dictionary<int, SkeletonDataAsset> m_dicSkeleton = new Dictionary<int, SkeletonDataAsset>();
	/// <summary>
	/// Static and shared by all helpers, keyed by ModelConfig.ItemID.
	/// </summary>
	private static Dictionary<int, ModelConfig> m_dictModelName = new Dictionary<int, ModelConfig>();

	private CallBack_Void_I m_callback;

	public string getPrefabPath()
	{
		return prefabPathName;
	}
	/// <summary>
	/// A config entry wins; otherwise the index is used, e.g. start 100 and itemID 103 give 4, so
	/// "Models/Role_{0}" becomes "Models/Role_4".
	/// </summary>
	public string getModelPath(int itemID)
	{
        if (m_dictModelName.ContainsKey(itemID))
        {
			return string.Format(modelPath, m_dictModelName[itemID].modelName);
        }
        return string.Format(modelPath, itemID - (int)m_itemIDStart + 1);
	}
	public string getDefaultModelPath()
	{
		return defaultModelPath;
	}
	
	//得到存储版本key
	public int getVersionByItemID(int itemID)
	{
		// The version defaults to 1 and is passed to LoadFromCacheOrDownload, so raising it makes
		// the next request skip the cached copy.
		return PlayerUtils.GetInt("model_asset_version_" + itemID, 1);
	}

	public void addVersionByItemID(int itemID)
	{
		int v = getVersionByItemID(itemID);
		PlayerUtils.Save("model_asset_version_" + itemID, v + 1);
	}

	//拿到一共图片的个数
	private int m_count = 0;
	public int getCount()
	{
		return m_count;
	}

	//拿到文件名
	public string assetBundleFileName;
	public string getAssetBundleFileName(int itemID)
	{
		return string.Format(assetBundleFileName, itemID - (int)m_itemIDStart + 1);
	}
	// 得到模型资源文件名称
	public string getModelFrontName(int itemID)
	{
        // The last path segment is the asset name inside the bundle, e.g. "Models/Role_4" gives
        // "Role_4".
        string n = getModelPath(itemID);
		string[] n2 = n.Split('/');
		return n2[n2.Length - 1];
	}

	//获取该列表开始的id
	public ItemIDCustom m_itemIDStart;
	public int getItemIDStart()
	{
		return (int)m_itemIDStart;
	}

	//监听图片下载完的消息
	public void addListener(CallBack_Void_I callback)
	{
		m_callback += callback;
	}
	public void removeListener(CallBack_Void_I callback)
	{
		m_callback -= callback;
	}

	//初始化个数
	private void initCount()
	{
        // The range size is the number of items sharing the start item's tag, so ids are taken to
        // run contiguously from m_itemIDStart.
        List<Item> n = ItemManager.instance.getItemsByTag(ItemManager.instance.GetItem((int)m_itemIDStart).tag);
        m_count = n.Count;
	}
	
	public void Start()
	{
        // The config must load before any path is built, because getModelPath consults it.
        LoadConfig();
        initCount();
        switch (m_loadType)
        {
            case TypeLoad.Intelligent:
			    InitModels();
                break;
            case TypeLoad.Manually:
                //手动加载
                DownloadAllAssetWithClear(true);
                break;
        }
	}

	//拿到前端预设
	protected GameObject m_prefab = null;
	//拿到皮肤预设
	public GameObject m_giftprefab = null;
	//拿到皮肤配置文件名
	public string m_giftFileName;
	public string getGiftFileName()
	{
		return m_giftFileName;
	}

    public static Dictionary<ItemIDCustom, GameModelHelper> getDictionary()
    {
        return m_dicHelper;
    }

	public bool HasModel(int itemID)
	{
		return m_dicModel.ContainsKey(itemID) && m_dicModel[itemID] != null;
	}

    //是否需要手动加载模式
    public string m_stringSpine;
    public TypeLoad m_loadType;

	//本地资源初始化
	private void initModelLocal()
	{
		// For each offset n, the model is stored under start + n, even when Resources.Load returns
		// null.
		for (int n = 0, max = getCount(); n < max; ++n)
		{
			try
			{
				GameObject n2 = Resources.Load<GameObject>(getModelPath((n) + (int)m_itemIDStart));
				// If the id is already present, Add throws and the catch moves on, keeping the
				// earlier entry.
				m_dicModel.Add(getItemIDStart() + n, n2);
			}
			catch (Exception n2)
			{

			}

			if (string.IsNullOrEmpty(m_stringSpine))
            {
				continue;
			}

			try
			{
                // Skeleton paths use the 1-based index n + 1, not the config name.
                SkeletonDataAsset n2 = Resources.Load<SkeletonDataAsset>(string.Format(m_stringSpine, n + 1));
				m_dicSkeleton.Add(getItemIDStart() + n, n2);
			}
			catch (Exception n2)
			{
			}
		}
	}

	//图片缓存或下载
	private IEnumerator initModelCacheOrWWW()
	{
		for (int n = 0; n < getCount(); ++n)
		{
			int i = getItemIDStart() + n;
			string s = getAssetBundleFileName(i);

			// Only bundles already cached at the current version are opened here; uncached ones
			// wait for Download.
			if (!HasModel(i) && Caching.IsVersionCached(s, getVersionByItemID(i)))
			{
				WWW www = WWW.LoadFromCacheOrDownload(s, getVersionByItemID(i));
				m_assetFromWWW = www;
				yield return www;

				if (string.IsNullOrEmpty(www.error))
				{
					if (!m_dicModel.ContainsKey(i))
                    {
						m_dicModel.Add(i, null);
                    }
					AssetBundle bundle = www.assetBundle;
					m_dicModel[i] = bundle.LoadAsset<GameObject>(getModelFrontName(i));
					// Unload(false) frees the bundle but keeps the loaded prefab usable.
					bundle.Unload(false);
				}
				www.Dispose();
			}
		}
	}

    private IEnumerator InitModels1()
    {
        // Clearing first means a rerun rebuilds the whole range from scratch.
        m_dicModel.Clear();

        if (!string.IsNullOrEmpty(getPrefabPath())) m_prefab = Resources.Load<GameObject>(getPrefabPath());

        if (!string.IsNullOrEmpty(getGiftFileName()) && m_giftprefab == null)
        {
            m_giftprefab = Resources.Load<GameObject>(getGiftFileName());
        }

        initModelLocal();

        // Waits for the cache pass to finish before unloading assets no longer referenced.
        yield return initModelCacheOrWWW();
        Resources.UnloadUnusedAssets();
    }

    //图片初始化的入口
    public void InitModels()
	{
		StartCoroutine("InitModels1");
	}
    //读取皮肤模型
    public static GameObject loadModelGift()
    {
		// Returns a copy of the first gift prefab found while enumerating the registry, or null
		// when no helper has one.
		foreach(KeyValuePair<ItemIDCustom, GameModelHelper> item in m_dicHelper)
        {
			if (item.Value.m_giftprefab != null)
            {
				return Instantiate(item.Value.m_giftprefab);
            }
        }
		return null;
    }

	//下载图片
	public void DownloadAsset(int itemID)
	{
		StartCoroutine("Download", itemID);
	}

	private int m_loadCount;
	public int getLoadCount()
	{
		return m_loadCount;
	}

	//一键下载全部图片
	private IEnumerator DownloadAllAsset1(bool isClear)
	{
		m_loadCount = 0;
		for (int i = 0; i < getCount(); ++i)
		{
			if (HasModel(getItemIDStart() + i))
            {
				continue;
			}
			// Items are fetched one after another; m_loadCount rises after each attempt, failed
			// ones included.
			yield return Download(getItemIDStart() + i);
			++m_loadCount;
		}

		if (isClear)
		{
			// With isClear, the bundles stay in the cache but the loaded prefabs are dropped from
			// m_dicModel.
			m_dicModel.Clear();
		}
	}

	public void DownloadAllAssetWithClear(bool isClear = false)
	{
		// Started by name so StopCoroutine("DownloadAllAsset1") can reach it.
		StartCoroutine("DownloadAllAsset1", isClear);
	}

	public void Awake()
	{
		// Runs before Start, so getGameModelHelperByItemIDStart works once scenes have woken; the
		// component survives scene loads.
		m_dicHelper.Add(m_itemIDStart, this);
		DontDestroyOnLoad(this);
	}

    public static GameModelHelper getGameModelHelperByItemIDStart(ItemIDCustom id)
    {
		// The indexer throws KeyNotFoundException when no helper registered that start id.
		return m_dicHelper[id];
    }
	// 协程下载
	private IEnumerator Download(int itemID)
	{
		WWW www = WWW.LoadFromCacheOrDownload(getAssetBundleFileName(itemID), getVersionByItemID(itemID));
		// Only the latest request is kept, which is the one CancelDownLoadAsset disposes.
		m_assetFromWWW = www;
		yield return www;

		if (www != null && string.IsNullOrEmpty(www.error))
		{
			if (!m_dicModel.ContainsKey(itemID))
            {
				m_dicModel.Add(itemID, null);
            }

			AssetBundle bundle = www.assetBundle;
			m_dicModel[itemID] = bundle.LoadAsset<GameObject>(getModelFrontName(itemID));
			bundle.Unload(false);
			// Listeners get the full item id only after a successful load.
			Resources.UnloadUnusedAssets();
			if (m_callback != null)
			{
				m_callback(itemID);
			}
		}
		else
        {
            // When the payment SDK reports internet, the stored version goes up, e.g. from 1 to 2,
            // so the next try asks for version 2 instead of the failed version 1.
            if (PaymentManager.instance.paymentSdk.isHaveInternet)
            {
                addVersionByItemID(itemID);
            }
        }
		www.Dispose();
	}
	public WWW m_assetFromWWW;
	public void CancelDownLoadAsset()
	{
		m_assetFromWWW.Dispose();
		// Stopping by string only affects coroutines that were started by string.
		StopCoroutine("Download");
		StopCoroutine("DownloadAllAsset1");
	}

	//资源加载完成
	public bool isAllLoaded()
	{
		// Returns true for an empty range, since the loop never runs.
		for (int n = 0, max = getCount(); n < max; ++n)
		{
			if (!HasModel(getItemIDStart() + n))
			{
				return false;
			}
		}
		return true;
	}

    //拿到所有图片
    public Dictionary<int, GameObject> getAllModel()
    {
        return m_dicModel;
    }
    // 配置列表
    public Dictionary<int, ModelConfig> getAllModelConfig()
    {
        return m_dictModelName;
    }
    // 读取模型
    public ModelInfoItem loadModle(int itemID)
    {
        // An id below the start is taken as an offset, e.g. start 100 and itemID 3 give 103.
        if (itemID < (int)m_itemIDStart)
        {
			itemID += (int)m_itemIDStart;
        }
        
        ModelInfoItem modelInfo = new ModelInfoItem();
        
        // When the model is not loaded, an empty ModelInfoItem comes back.
        if (HasModel(itemID))
        {
            Item item = ItemManager.instance.GetItem((ItemID)itemID);
			switch(item.tag)
            {
                case "role":
                    {
                        // Role, pet and rider copies go under a fresh copy of m_prefab at zero
                        // local position, and the wrapper is returned as modelObj.
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        GameObject g1 = Instantiate(m_prefab);
                        g.transform.parent = g1.transform;
                        g.transform.localPosition = Vector3.zero;
                        modelInfo.modelObj = g1;
                        modelInfo.modelAnim = g.GetComponentInChildren<Animator>();
                        modelInfo.model = g;
                        g.name = "PlayerModel";
                        // DontRequireReceiver means a wrapper without Init or UpdateSkin gets no
                        // error.
                        g1.SendMessage("Init", itemID - (int)m_itemIDStart, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "pet":
                    {
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        GameObject g1 = Instantiate(m_prefab);
                        g.transform.parent = g1.transform;
                        g.transform.localPosition = Vector3.zero;
                        modelInfo.modelObj = g1;
                        modelInfo.modelAnim = g.GetComponentInChildren<Animator>();
                        g.name = "Pet";
                        // UpdateSkin then receives the item's Level.
                        g1.SendMessage("Init", itemID - 31, SendMessageOptions.DontRequireReceiver);
                        g1.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "rider":
                    {
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        GameObject g1 = Instantiate(m_prefab);
                        g.transform.parent = g1.transform;
                        g.transform.localPosition = Vector3.zero;
                        modelInfo.modelObj = g1;
                        g.name = "Driver";
                        g1.SendMessage("Init", itemID - 930, SendMessageOptions.DontRequireReceiver);
                        g1.SendMessage("UpdateSkin", item.Level, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "equipment":
                    {
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        // Equipment and backpacks are returned unwrapped.
                        modelInfo.modelObj = g;
                        modelInfo.defaultObj = m_dicModel[itemID];
                    }
                    break;
                case "backpack":
                    {
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        modelInfo.modelObj = g;
                        modelInfo.defaultObj = m_dicModel[itemID];
                    }
                    break;
                default:
                    {
                        GameObject g = Instantiate(m_dicModel[itemID]);
                        g.name = "Model";
                        GameObject g1 = null;
                        // A tag not listed above is wrapped only when a front prefab was loaded
                        // from prefabPathName.
                        if (m_prefab)
                        {
                            g1 = Instantiate(m_prefab);
                            modelInfo.modelObj = g1;
                            g.transform.parent = g1.transform;
                            g.transform.localPosition = Vector3.zero;
                        }
                        else
                        {
                            modelInfo.modelObj = g;
                        }
                    }
                    break;
            }
        }
		modelInfo.defaultObj = null;
        return modelInfo;
    }

    //load出骨骼动画
    public SkeletonDataAsset loadSkeletonByItemID(int itemID)
    {
        if (itemID < (int)m_itemIDStart)
        {
            itemID += (int)m_itemIDStart;
        }
        if (m_dicSkeleton.ContainsKey(itemID))
        {
            return m_dicSkeleton[itemID];
        }
        return null;
    }
    //载入配置
    public static void LoadConfig()
    {
        // Loads once per process; OnCfg clears the dictionary to force a reload.
        if (m_dictModelName.Count > 0) return;
        List<ModelConfig> n = new List<ModelConfig>();
        // OnCfg is registered as a callback that runs again whenever a config with this name
        // reports.
        FileUtil.loadConfig(c_pathName, ref n, new CallBack_Void_S(OnCfg));

        foreach (ModelConfig mc in n)
        {
            // Each ItemID must be unique in the config, since a repeat makes Add throw.
            m_dictModelName.Add(mc.ItemID, mc);
        }
    }

    static void OnCfg(string cf)
    {
        // Other config names are ignored.
        if(cf.Equals(c_pathName))
        {
            m_dictModelName.Clear();
            LoadConfig();
        }
    }
}
