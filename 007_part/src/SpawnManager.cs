/*
 * Keeps pooled objects inactive under one manager object, grouped by their name without the
 * "(Clone)" suffix. Init must create the dictionary before objects are put back or a scene is
 * loaded. LoadSceneObject then destroys every child, empties the dictionary and calls back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZPStudio;

[ExecuteInEditMode]
public class SpawnManager : MonoBehaviour
{
    public delegate void LoadSceneAssetCallback();

    static SpawnManager instance;

    public static SpawnManager Instance
    {
        get
        {          
            if (instance == null)
            {
                // If Awake hasn't set the instance yet, it is looked up on the named scene object;
                // the result is null if that object isn't found.
                GameObject go = GameObject.Find("Managers/SpawnManager");
                if (go != null)
                {
                    instance = go.GetComponent<SpawnManager>();
                }
            }
            return instance;
        }
    }

    public Dictionary<string, List<GameObject>> objectDicPool;  
    public Transform Self;
    public GameObject sleighCar;

    private LoadSceneAssetCallback callback = null;
    private List<GameObject> tmpList;
    private GameObject obj;

    void Awake()
    {
        instance = this;
        Self = transform;
    }
 
    public void Init()
    {
        objectDicPool = new Dictionary<string, List<GameObject>>();
    }

    public void LoadSceneObject(int sceneID,LoadSceneAssetCallback _callback)
    {
        callback = _callback;
        StartCoroutine("LoadObjectAsset", sceneID);
    }

    IEnumerator LoadObjectAsset(int sceneId)
    {
        while (transform.childCount > 0)
        {
            Destroy(Self.GetChild(0).gameObject);
            // Destroy takes effect at the end of the frame, so waiting a frame lets childCount
            // drop. Without the yield, the loop would keep seeing the same child.
            yield return 1;
        }

        // The dictionary is cleared only after all child objects are gone, and only then does the
        // callback run.
        objectDicPool.Clear();

        if (callback != null)
            callback();

        yield break;
    }

    /// <summary>
    /// 将object放回预制件对象池中
    /// </summary>
    /// <param name="obj"></param>
    public void PutbackSpawnObject(GameObject obj)
    {
       if(Self == null)
       {
            Destroy(obj);  //退出游戏时直接销毁
            return;
       }
       
       if (obj == null)
           return;
        // "Coin(Clone)" becomes "Coin", so copies share one pool key with the name they came from.
        obj.name = obj.name.Replace("(Clone)", "");

       if (obj.activeSelf)
       {
            obj.SetActive(false);
       }
        obj.transform.parent = transform;

        // tmpList is a shared field filled by TryGetValue; an object already in its list isn't
        // added twice.
        if (objectDicPool.TryGetValue(obj.name, out tmpList))
        {
            if (!tmpList.Contains(obj))
            {
                tmpList.Add(obj);
            }
           
        }else{

            tmpList = new List<GameObject>();
            tmpList.Add(obj);
            objectDicPool.Add(obj.name, tmpList);
        }
    }

    /// <summary>
    /// 复制一份雪橇小车模型
    /// </summary>
    /// <returns></returns>
    public GameObject GetSleighCarModel()
    {
       // Each call makes a new copy that isn't taken from the pool.
       return Instantiate(sleighCar);
    }
}
