/*
 * Keeps a pool of road chunk GameObjects for each theme, in dictionaries keyed by chunk name such
 * as "Road_2_3". Coroutines fill the pools over several frames while raising loadedAssetPercent
 * for a progress bar. Each chunk is built from serialized segment data when a "Segments/" text
 * asset exists, and otherwise instantiated from a Resources prefab. getObject takes chunks out of
 * the pool and addObject puts them back. RemoveAndLoadSceneMap swaps themes: it destroys the old
 * theme's chunks, fills the new theme's pool, and commits SceneId only once SpawnManager reports
 * back. Awake must run first, and sceneMapNum must be filled before the map coroutines run.
 */
using UnityEngine;
using System.Collections;
using ZPStudio;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class AssetManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened AssetManager is the one other code reaches.
    /// </summary>
    public static AssetManager instance;

    public MapRandom tutorialMapRandom;


    /// <summary>
    /// Parking spot for every pooled chunk, so idle copies sit far away from the play area.
    /// </summary>
    Vector3 initLocation = new Vector3(0, 1000, 0);

    public int curMapId = 0;


    public int startThemeId = 1;

    public int SceneId = 1;

    public int tutorialId;

    /// <summary>
    /// One dictionary per theme at index theme - 1; each value holds the idle copies of that chunk
    /// name.
    /// </summary>
    public Dictionary<string, List<GameObject>>[] dicArrys;

    /// <summary>
    /// Shared scratch list that every TryGetValue here overwrites, so it only means something right
    /// after the lookup that set it.
    /// </summary>
    List<GameObject> tmpList;

    Transform trans;

    public OnAssetLoaded assetLoadedCallBack;

    public OnAssetLoaded removeAndLoadCallback;

    /// <summary>
    /// Sets the size of dicArrys and SceneLoopTime, so a theme number outside 1..4 indexes out of
    /// range.
    /// </summary>
    int countThemes = 4;  //主题个数
    public int tutorialRoadsNum = 3; //教育模式道路数
    public float loadedAssetPercent = 0f; //进度条载入百分比

    public int[] SceneLoopTime;

    public static int createIndex = 0;          //生成索引
    public static int destroyIndex = 0;         //销毁索引

    void Awake()
    {
        //初始化static map
        instance = this;

        // addObject and getObject index these dictionaries, so they throw if called before Awake.
        dicArrys = new Dictionary<string, List<GameObject>>[countThemes];

        for (int i = 0; i < countThemes; i++)
        {
            dicArrys[i] = new Dictionary<string, List<GameObject>>();
        }
        trans = this.transform;

    }

    public bool isLoading;

    #region 载入游戏资源
    public void LoadAsset(OnAssetLoaded callBack)
    {
        Logger.Info("LoadAsset");

        SceneLoopTime = new int[countThemes];

        assetLoadedCallBack = callBack;
        loadedAssetPercent = 0;

        // Started by name with startThemeId as the argument; SceneId takes that value only if it
        // is still 0.
        StartCoroutine("LoadSceneAsset", startThemeId);
    }



    public int[] sceneMapNum;

    /// <summary>
    /// 载入片中道路
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadPartofSceneAsset()
    {
        // Fills only theme 1 (dicArrys[0], "Scene1/"), aiming for two copies of each chunk and one
        // of chunk 5. A name missing from the dictionary gets nothing, because TryGetValue must
        // succeed first.
        GameObject obj;
        int num;
        num = sceneMapNum[0];
        for (int i = 1; i <= num; i++)
        {
            string _nm = "Road_" + 1 + "_" + i;
            if (dicArrys[0].TryGetValue(_nm, out tmpList) && tmpList.Count == 0)
            {
                obj = this.GetRoadSystemObj(_nm);
                if (obj == null)
                {
                    obj = Resources.Load("Scene1/" + _nm, typeof(GameObject)) as GameObject;
                    this.addObject(GameObject.Instantiate(obj), true);
                }
                else
                    this.addObject(obj, true);

                // With an empty list this adds a second copy, so the list ends with 2 entries, or
                // 1 for chunk 5.
                if (i != 5)
                    this.addObject(GameObject.Instantiate(obj), true);
            }
            else
            {
                // A list that already holds one copy is topped up to two, except for chunk 5.
                if (dicArrys[0].TryGetValue(_nm, out tmpList) && tmpList.Count == 1 && i != 5)
                {
                    obj = this.GetRoadSystemObj(_nm);
                    if (obj == null)
                    {
                        obj = Resources.Load("Scene1/" + _nm, typeof(GameObject)) as GameObject;
                        this.addObject(GameObject.Instantiate(obj), true);
                    }
                    else
                        this.addObject(obj, true);
                }
            }

            // Splits 0.9 of the bar across the chunks; with num = 5 each step adds 0.18.
            this.loadedAssetPercent += 0.9f / num;
            yield return new WaitForSeconds(0.1f);

        }

        //载入教程地图
        if (GameControl.instance.tutorialManager.IsTutorial)
        {

            // IsTutorialEnd compares tutorialId against this count.
            tutorialRoadsNum = tutorialMapRandom.mapContentArrList.Length;
        }

        this.loadedAssetPercent = 1;
        // Called with no null check, so LoadAsset must have stored a callback.
        this.assetLoadedCallBack();
    }




    IEnumerator LoadSceneAsset(int sceneId)
    {
        Logger.Info("LoadSceneAsset");

        System.GC.Collect();

        // Ends without ever calling the callback, so the progress stays at 0.
        if (PlayerControl.Instance == null)
            yield break;

        // Maps theme -> sub id -> LoadMapInfo, whose num gives how many copies to pool.
        Dictionary<int, Dictionary<int, LoadMapInfo>> map = GroundManager.instance.mapRandom.GetAllMapID();

        int sum = 0;

        // First pass only counts sub entries, so each chunk's progress share is known before
        // loading starts.
        foreach (var _key in map.Keys)
        {
            if (SceneId == 0)
                SceneId = sceneId;

            sum += map[_key].Keys.Count;
        }

        foreach (var _key in map.Keys)
        {

            Dictionary<int, LoadMapInfo> _subkey = map[_key];

            foreach (var subkey in _subkey.Keys)
            {
                string name = "Road_" + _key + "_" + subkey;

                // The first copy is this object; each further copy is a newly built segment. A
                // chunk with no segment data is only logged, with no prefab fallback and no
                // progress added.
                GameObject obj = GetRoadSystemObj(name);
                if (obj != null)
                {
                    int num = _subkey[subkey].num;
                    for (int i = 1; i <= num; i++)
                    {
                        if (i == 1)
                            this.addObject(obj, true);
                        else
                            this.addObject(GetRoadSystemObj(name), true);
                    }

                    // Example: 10 chunks in total gives 0.06 per chunk.
                    this.loadedAssetPercent += 0.6f / sum;
                    yield return new WaitForSeconds(0.1f);

                }
                else
                {
                    Logger.Error("Scene" + _key + "/Road_" + _key + "_" + subkey + " 不存在！");
                }
            }
        }

        // Whatever was accumulated, the bar is forced to 0.6, then 0.7, then 1.
        this.loadedAssetPercent = 0.6f;

        this.loadedAssetPercent = 0.7f;

        Resources.UnloadUnusedAssets();
        GC.Collect();

        this.loadedAssetPercent = 1;

        Logger.Info("LoadSceneAsset End!");
        assetLoadedCallBack();
    }
    #endregion

    #region 读取资源块

    /// <summary>
    /// 下一张地图
    /// </summary>
    /// <param name="sceneId"></param>
    public void LoadNewGround(int sceneId)
    {
        Logger.Info("LoadNewGround:" + SceneId + "->" + sceneId);

        // A request during a swap is dropped, not queued.
        if (this.isLoading)
        {
            return;
        }

        // Asking for the current theme does nothing.
        if (SceneId != sceneId)
             RemoveAndLoadSceneMap(SceneId, sceneId, null);

    }

    #endregion


    #region 获得道路块
    /// <summary>
    /// Names beginning with "Tutorial" are destroyed rather than pooled. A name with no underscore
    /// is parked at initLocation but neither reparented nor pooled. Example: "Road_2_3(Clone)"
    /// becomes "Road_2_3", goes under child "Map2" and is added to dicArrys[1]["Road_2_3"].
    /// </summary>
    public void addObject(GameObject _obj, bool isActive = true)
    {
        _obj.transform.position = initLocation;

        if (_obj.name.IndexOf("Tutorial") == 0)
        {
            Destroy(_obj);
            return;
        }

        _obj.name = _obj.name.Replace("(Clone)", "");
        string _name = _obj.name;
        string[] arrNames = _name.Split('_');
        if (arrNames.Length == 1)
            return;

        // int.Parse throws if the second underscore part is not a number.
        int theme = int.Parse(arrNames[1]);

        Transform transFindPar = trans.FindChild("Map" + theme);

        if (transFindPar == null)
        {
            transFindPar = new GameObject("Map" + theme).transform;
            transFindPar.parent = trans;
        }

        _obj.transform.parent = transFindPar;

        if (dicArrys[theme - 1].TryGetValue(_name, out tmpList))
        {
            // In this low-quality, non-level, low-device case, at most one copy per name is kept
            // and extras are destroyed.
            if (QualityManager.isLow && !GameControl.instance.isLevelMode && SDKManager.instance.lowDevice)
            {
                if (tmpList.Count > 0)
                {
                    Destroy(_obj);
                }
                else
                {
                    tmpList.Add(_obj);
                }
            }
            else
            {
                // Adding the same reference twice is ignored, so a list never holds one object
                // twice.
                if (tmpList.Contains(_obj))
                {
                    Logger.Info(_obj + "already exist");
                }
                else
                    tmpList.Add(_obj);
            }
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(_obj);

            dicArrys[theme - 1].Add(_name, tmpList);

        }

    }
    #endregion

    #region 道路块数据读取过程


    /// <summary>
    /// Ownership passes to the caller: the copy leaves the pool and is unparented, and must go back
    /// through addObject to be reused. On a miss, a fresh segment build comes first, then a
    /// Resources prefab; null is returned if neither exists.
    /// </summary>
    public GameObject getObject(string _tag)
    {
        GameObject obj;
        int theme = int.Parse(_tag.Split('_')[1]);
        if (dicArrys[theme - 1].TryGetValue(_tag, out tmpList) && tmpList.Count > 0)
        {
            obj = tmpList[0];
            tmpList.RemoveAt(0);
            obj.transform.parent = null;
            return obj;
        }
        else
        {
            obj = GetRoadSystemObj(_tag);
            if (obj != null)
                return obj;

            obj = Resources.Load("Scene" + theme + "/" + _tag, typeof(GameObject)) as GameObject;
            if (obj != null)
            {
                obj = GameObject.Instantiate(obj);
                // Reaching the prefab fallback is logged as an error.
                Logger.Error("*********map: " + obj.name + " error********");
                // Resetting the name to the exact tag makes the copy go back under the same key.
                obj.name = _tag;
                Resources.UnloadUnusedAssets();
                if (obj != null)
                    return obj;
            }
            else
            {
                Logger.Info("Scene" + theme + "/" + _tag + " 不存在!");
            }

            return null;
        }
    }



    public int GetNextMapId(int theme)
    {
        print("GetNextMapId:" + theme);

        int nextMapID = 0;

        // Random.Range with int bounds excludes the max, so the result is 1 to 5.
        nextMapID = UnityEngine.Random.Range(1, GetMaxSubID(theme) + 1);

        return nextMapID;
    }

    int GetMaxSubID(int themeId)
    {
        // Returns 5 for every theme.
        return 5;
    }
    public GameObject GetRoad(int themeId, int id = 1)
    {
        return getObject("Road_" + themeId + "_" + id);

    }

    public bool IsTutorialEnd()
    {
        return tutorialId >= tutorialRoadsNum;
    }

    #endregion

    /// <summary>
    /// Fields pass the swap's themes to the coroutine, because it is started by name with no
    /// argument; a second call overwrites them.
    /// </summary>
    int preThemeId, nextThemeId;

    public void RemoveAndLoadSceneMap(int _pre, int _next, OnAssetLoaded callBack = null)
    {
        removeAndLoadCallback = callBack;
        preThemeId = _pre;
        nextThemeId = _next;

        StartCoroutine("RemoveAndLoadMapAsset");
    }

    #region 卸载，载入地图

    IEnumerator RemoveAndLoadMapAsset()
    {
        // Cleared only in OnSceneMapLoaded, so until SpawnManager calls back, LoadNewGround
        // ignores every request.
        this.isLoading = true;

        var _dic = dicArrys[preThemeId - 1];

        // Destroys one pooled copy every 0.1 s; the emptied lists stay in the dictionary.
        for (int i = 1; i <= sceneMapNum[preThemeId - 1]; i++)
        {
            if (_dic.TryGetValue("Road_" + preThemeId + "_" + i, out tmpList))
            {
                while (tmpList.Count > 0)
                {
                    GameObject _road = tmpList[0];
                    tmpList.RemoveAt(0);
                    Destroy(_road);
                    _road = null;
                    yield return new WaitForSeconds(0.1f);
                }
                tmpList = null;
            }
        }


        System.GC.Collect();


        //清除
        _dic = dicArrys[0];
        // Only indices 0..2 are checked. SceneId still holds the old theme here, so that
        // dictionary is kept while the other two are destroyed and cleared, including the new
        // theme's if it is one of them.
        for (int i = 0; i < 3; i++)
        {
            _dic = dicArrys[i];
            if (i != (this.SceneId - 1))
            {
                tmpList = null;
                foreach (var _list in _dic.Values)
                {
                    foreach (var _pooled in _list)
                    {
                        if (_pooled != null)
                            Destroy(_pooled);
                    }
                }
                _dic.Clear();
            }
        }

        System.GC.Collect();

        // Builds two copies of each chunk of the new theme, pausing 0.2 s after each.
        for (int i = 1; i <= sceneMapNum[nextThemeId - 1]; i++)
        {
            string _nm = "Road_" + nextThemeId + "_"
                + i
                ;

            GameObject _obj = GetRoadSystemObj(_nm);
            GameObject _objRead = null;
            if (_obj == null)
            {
                _objRead = (GameObject)Resources.Load("scene" + nextThemeId + "/" + _nm, typeof(GameObject));
            }


            if (_obj != null)
            {
                addObject(_obj, true);
            }
            else if (_objRead != null)
            {
                addObject(GameObject.Instantiate(_objRead), true);
            }
            yield return new WaitForSeconds(0.2f);

            // When the segment path is used, a second copy is built from the segment data.
            if (_obj != null)
            {
                addObject(GetRoadSystemObj(_nm), true);
            }
            else if (_objRead != null)
            {
                addObject(GameObject.Instantiate(_objRead), true);
            }

            yield return new WaitForSeconds(0.2f);

            // The value is not reset when the swap starts, so this adds onto whatever the bar
            // already held.
            loadedAssetPercent += 0.9f / sceneMapNum[nextThemeId - 1];
        }

        // The swap finishes only when SpawnManager invokes OnSceneMapLoaded.
        SpawnManager.Instance.LoadSceneObject(nextThemeId, OnSceneMapLoaded);
    }

    void OnSceneMapLoaded()
    {
        Resources.UnloadUnusedAssets();
        // SceneId is changed only here, after the spawn objects have loaded.
        SceneId = nextThemeId;

        Logger.Info("OnSceneMapLoaded SceneId:" + SceneId);
        isLoading = false;

        if (removeAndLoadCallback != null)
            removeAndLoadCallback();
    }

    #endregion
    float preTime;
    /// <summary>
    /// 收集时显示的粒子效果
    /// </summary>
    /// <returns></returns>
    public GameObject getPickupParticle()
    {
        // Gives out at most one particle per 0.1 s and returns null otherwise, so callers must
        // handle null.
        if (Time.time - preTime > 0.1f)
        {
            preTime = Time.time;
            return LTPoolManager.Instance.Spawn("Particle", 2, true);
        }
        return null;
    }

    /// <summary>
    /// Every call builds a new object: a root named after the segment with a "model" child at
    /// identity local transform. Returns null when there is no segment data.
    /// </summary>
    GameObject GetRoadSystemObj(string segmentName)
    {
        Segment segment = LoadRoadSystemSegment(segmentName);
        if (segment == null)
            return null;

        GameObject segmentFather = new GameObject(segmentName);

        Transform model = new GameObject("model").transform;
        model.parent = segmentFather.transform;
        model.localPosition = Vector3.zero;
        model.localRotation = Quaternion.identity;
        model.localScale = Vector3.one;
        RoadModelConfig.CreateChunkFromSegmentGenerator(segment, segmentFather.transform, model);
        return segmentFather;
    }

    /// <summary>
    /// Loads "Segments/&lt;name&gt;", deserializes it, sets id to the asset name, and then unloads
    /// the text asset because only the Segment is needed.
    /// </summary>
    public static Segment LoadRoadSystemSegment(string segmentName)
    {
        TextAsset txtAsset = (TextAsset)Resources.Load("Segments/" + segmentName, typeof(TextAsset));
        if (txtAsset == null)
            return null;

        Segment segment = (Segment)DataSerializer.Deserialize(txtAsset.bytes, SegmentFactory.Instance);

        segment.id = txtAsset.name;
        Resources.UnloadAsset(txtAsset);
        return segment;
    }

}
