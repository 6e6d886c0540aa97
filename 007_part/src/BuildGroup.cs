/*
 * Keeps a group of building objects under this transform as compact BuildInfo records and rebuilds
 * them when needed. In the editor, SerializeBuilds records each qualifying child's name, local
 * transform and BuildComponent data into buildList and destroys the child, and DeserializeBulids
 * spawns editor instances back from that list. At runtime, ShowBuild spawns the builds from a pool
 * one name per frame, gathers "Combine"-tagged ones under shared parents, applies lightmap data to
 * the sibling "model" renderers and then merges materials, while DestroyBuild reverses that load.
 * Dead-trigger and collider children are never treated as builds, and TransBuildGroupData and
 * CreateBuildGroup copy the lists to and from the BuildGroupData held by a
 * DataSerializableProxyBehavior.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using ZPStudio;

[ExecuteInEditMode]
public class BuildGroup : MonoBehaviour {

	//just for serialization
	public BuildInfo[] buildList;
	/// <summary>
	/// CheckBuild matches these by reference and skips them, so they stay in the hierarchy through
	/// SerializeBuilds and do not count as builds in CheckBuilds.
	/// </summary>
	public DeadTrigger[] deadZone;
	public GameObject[] boxCollider;
	public RoadBakingData roadBakingData;

    /// <summary>
    /// Every object spawned by InstantiatePrefab, whether parented directly or under a combine
    /// parent; DestroyBuild returns them all to the pool.
    /// </summary>
    private List<GameObject> builds=new List<GameObject>();
	/// <summary>
	/// One empty parent per build name whose prefab is tagged "Combine", found again by name
	/// through GetGameObjectInList.
	/// </summary>
	private List<GameObject> combines=new List<GameObject>();
    /// <summary>
    /// record builds were static mode
    /// </summary>
    private Dictionary<string, bool[]> buildStaticList = new Dictionary<string,bool[]>();


    /// <summary>
    /// Editor menu entry that turns qualifying children into buildList records and removes those
    /// children from the scene.
    /// </summary>
    [ContextMenu("SerializeBuilds")]
	public void SerializeBuilds(){
		// The count is cached and then decreased together with i, because DestroyImmediate removes
		// the child at once and the later children shift down one index.
		int childCount=transform.childCount;
		if(childCount>0){
			List<BuildInfo> pBuildList=new List<BuildInfo>();
			for(int i=0;i<childCount;i++){
				Transform pBuild=transform.GetChild(i);
                if (CheckBuild(pBuild.gameObject))
                {
					BuildInfo temp=new BuildInfo();
                    string cname = pBuild.name;
                    // Drops a trailing suffix in brackets, e.g. "Tree (2)" becomes "Tree", so the
                    // record names the pooled prefab; the check is > 0, so a name that starts with
                    // "(" is kept whole.
                    if (cname.IndexOf("(") > 0) cname = cname.Substring(0, cname.IndexOf("(")).Trim();

					temp.buildName=cname;
					temp.localPosition=pBuild.localPosition;
					// Rotation is stored as Euler angles and turned back with Quaternion.Euler
					// when the build is spawned.
					temp.localRotation=pBuild.localRotation.eulerAngles;
					temp.localScale=pBuild.localScale;
					 
                    BuildComponent buildComponent = pBuild.GetComponent<BuildComponent>();
                    if (buildComponent != null)
                    {
                        temp.buildCompInfo = new BuildComponentInfo();
                        buildComponent.Serialize(temp.buildCompInfo);
                    }

					pBuildList.Add(temp);	

					DestroyImmediate(pBuild.gameObject);
					i--;
					childCount--;
				}
			}
			// If no child qualified, buildList keeps its earlier contents instead of being
			// emptied.
			if(pBuildList.Count>0) this.buildList=pBuildList.ToArray();

            // Mirrors the updated lists into the proxy's data; this does nothing when the
            // component is absent.
            TransBuildGroupData(GetComponent<DataSerializableProxyBehavior>());
		}
	}

    /// <summary>
    /// A child counts as a build unless it is one of the deadZone triggers or boxCollider objects;
    /// null arrays exclude nothing.
    /// </summary>
    private bool CheckBuild(GameObject obj)
    {
        if (deadZone != null)
        {
            for(int i = 0; i < deadZone.Length; i++)
            {
                if (obj == deadZone[i].gameObject) return false;
            }
        }
        if (boxCollider != null)
        {
            for (int i = 0; i < boxCollider.Length; i++)
            {
                if (obj == boxCollider[i]) return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 判断场景下面子对象是否有除了DeadLine,SideZone,ObstacleBox之外的对象
    /// </summary>
    /// <returns>true: 有子对象</returns>
    private bool CheckBuilds()
    {
        // Stops at the first child that qualifies as a build.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (CheckBuild(transform.GetChild(i).gameObject))
            {
                return true;
            }
        }
        return false;
    }

	[ContextMenu("DeserializeBulids")]
	public void DeserializeBulids()
    {
        XMLManager.DestoryInstance();
		// Spawns only when there are records and no build children are present yet, so running it
		// a second time does not duplicate builds.
		if(buildList!=null&&buildList.Length>0&& CheckBuilds()==false)
        {
			// The model root is the grandparent, or the parent when there is no grandparent, so
			// this group must have a parent.
			Transform modelRoot = transform.parent.parent;
            if (modelRoot == null) modelRoot = transform.parent;

            // The group id is the part of this object's name before the first '-', e.g. "3-bridge"
            // gives 3; int.Parse throws if that part is not a number.
            int group_id = int.Parse(transform.name.Split('-')[0]);
            if (RoadBakingReceiver.Instance != null)
            {
                // Without a receiver instance, the roadBakingData already set on this component is
                // used.
                roadBakingData = RoadBakingReceiver.Instance.GetRoadBakingData(modelRoot.name, group_id);
            }

            for(int i = 0; i < buildList.Length;i++){
            
                // Spawns from the "Build" pool through its editor entry point; a failed spawn is
                // logged and the remaining records are still processed.
                GameObject pPrefab = LTPoolManager.Instance.Spawn_Editor("Build", buildList[i].buildName);

				if(pPrefab==null){
                    Debug.LogError("build name " + buildList[i].buildName + " add failed");
				}
				else if(pPrefab!=null){

					pPrefab.transform.parent=transform;
					pPrefab.transform.localPosition=buildList[i].localPosition;
					pPrefab.transform.localRotation=Quaternion.Euler(buildList[i].localRotation);
					pPrefab.transform.localScale=buildList[i].localScale;
                    pPrefab.SetActive(true);

                    //set build script data
                    BuildComponent buildComponent = pPrefab.GetComponent<BuildComponent>();
                    if (buildComponent != null)
                    {
                        buildComponent.Deserialize(buildList[i].buildCompInfo);
                    }
				}
			}

			// Renderer i takes baking entry i, so the order of GetComponentsInChildren must match
			// the order of the baked data; without data, renderers are unlightmapped. In this path
			// every renderer is marked static.
			Transform objModel = modelRoot.Find("model");
			
			if(objModel){
				
				MeshRenderer[] objModelRender = objModel.GetComponentsInChildren<MeshRenderer>();
				
				if(objModelRender!=null){
					for(int i=0;i<objModelRender.Length;i++){
                        if (roadBakingData != null && roadBakingData.roadBakingData != null)
                        {
                            objModelRender[i].lightmapIndex = roadBakingData.roadBakingData[i].lightmapIndex;
                            objModelRender[i].lightmapScaleOffset = roadBakingData.roadBakingData[i].lightmapTilingOffset;
                        }
                        else
                        {
                            objModelRender[i].lightmapIndex = -1;
                        }
                        objModelRender[i].gameObject.isStatic = true;
					}
				}
			}
		}
	}

/// <summary>
/// 检查建筑组是否所有的物体都是含有DeadTrigger的
/// </summary>
/// <returns><c>true</c> if this instance is DeadSection the specified buildGroup; 否则为<c>false</c>.</returns>
    private bool CheckBuildGroup()
    {
        // Returns true when every child has a DeadTrigger, and also when there are no children.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<DeadTrigger>() == null)
            {
                return false;
            }
        }
        return true;
    }



    /// <summary>
    /// Runs the load as a coroutine, so the builds appear over several frames after this returns.
    /// </summary>
    public void ShowBuild()
    {
        StartCoroutine(DelayShowBuild());
    }
    IEnumerator DelayShowBuild() {
        // Works on a copy because InstantiatePrefab removes entries as it spawns them, and
        // buildList must stay intact.
        List<BuildInfo> prefabs = new List<BuildInfo>(buildList);
        builds.Clear();
        buildStaticList.Clear();
        while (prefabs.Count > 0)
        {
            // Spawns every remaining record that has the name of the first one, so the loop takes
            // one frame per distinct name; e.g. A,B,A,C takes three frames (A twice, then B, then
            // C). The last argument is the number of records already handled.
            InstantiatePrefab(prefabs[0].buildName, ref prefabs, buildList.Length - prefabs.Count);
            yield return null;//每帧只加载一种建筑。防止加载过多，造成hitch。
        }

        // Here the model is looked up under the direct parent, and a renderer is made static only
        // when it got a real lightmap index (>= 0).
        Transform objModel = transform.parent.Find("model");

        if (objModel)
        {
            MeshRenderer[] objModelRender = objModel.GetComponentsInChildren<MeshRenderer>();

            if (objModelRender != null)
            {
                for (int i = 0; i < objModelRender.Length; i++)
                {
                    if (roadBakingData != null && roadBakingData.roadBakingData != null)
                    {
                        objModelRender[i].lightmapIndex = roadBakingData.roadBakingData[i].lightmapIndex;
                        objModelRender[i].lightmapScaleOffset = roadBakingData.roadBakingData[i].lightmapTilingOffset;
                        if (objModelRender[i].lightmapIndex >= 0) objModelRender[i].gameObject.isStatic = true;
                    }
                    else
                    {
                        objModelRender[i].lightmapIndex = -1;
                    }
                }
            }
        }

        // Material merging starts only after all builds exist; it is started by name, which lets
        // DestroyBuild stop it by name.
        StartCoroutine("CombineMaterial");
    }

	/// <summary>
	/// Walks backwards because matching entries are removed from pList during the loop.
	/// </summary>
	private void InstantiatePrefab(string buildName, ref List<BuildInfo> pList, int index)
    {
        for (int i = pList.Count - 1; i >= 0; i--)
        {
			BuildInfo info = pList[i];

			if(info.buildName!=buildName)continue;

            GameObject objPrefab = LTPoolManager.Instance.Spawn("Build", buildName);
            if (objPrefab != null)
            {
                Transform tPrefab = objPrefab.transform;
                // Combine parents sit at the group's identity local transform, so each child's
                // stored local position means the same place as it would directly under this
                // group.
                if (objPrefab.CompareTag("Combine"))
                {
                    GameObject buildParent = GetGameObjectInList(combines, buildName);
                    if (buildParent == null)
                    {
                        buildParent = new GameObject(buildName);
                        buildParent.transform.parent = transform;
                        buildParent.transform.localPosition = Vector3.zero;
                        buildParent.transform.localRotation = Quaternion.identity;
                        buildParent.transform.localScale = Vector3.one;
                        combines.Add(buildParent);
                    }
                    tPrefab.parent = buildParent.transform;
                }
                else
                {
                    tPrefab.parent = transform;
                }
                // Renamed to the bare build name, which is also the key ResetStaticMode looks up.
                objPrefab.name = buildName;
                tPrefab.localPosition = info.localPosition;
                tPrefab.localRotation = Quaternion.Euler(info.localRotation);
                tPrefab.localScale = info.localScale;

                // 设置建物动态信息
                BuildComponent buildComponent = objPrefab.GetComponent<BuildComponent>();
                if (buildComponent != null)
                {
                    buildComponent.Deserialize(info.buildCompInfo);
                }
                pList.RemoveAt(i);
                builds.Add(objPrefab);
            }
            else
            {
                ZPStudio.Logger.Error("建筑对象\"" + buildName + "\"不存在!");
                // A failed spawn still removes the record, so the while loop in DelayShowBuild
                // always ends.
                pList.RemoveAt(i);
            }
        }

    }

	/// <summary>
	/// Only parents with more than one child get a CombineBuildMaterial; each merge is done in its
	/// own frame.
	/// </summary>
	private IEnumerator CombineMaterial () {

		for(int i=0;i<combines.Count;i++){
			if(combines[i].transform.childCount>1){
                combines[i].isStatic = true;

                combines[i].AddComponent<CombineBuildMaterial>().CombineWithLightMap();
                yield return null;
			}
		}
	}


    /// <summary>
    /// Stops loading and merging when the component is disabled; whatever was spawned by then stays
    /// in the scene.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void SetRoadBakingData(RoadBakingData data)
    {
        roadBakingData = data;
    }

    /// <summary>
    /// Returns the first non-null entry with that exact name, or null when there is none.
    /// </summary>
    public GameObject GetGameObjectInList(List<GameObject> list, string name)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && list[i].name == name)
            {
                return list[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Undoes ShowBuild: it restores merged materials, returns builds to the pool, destroys the
    /// combine parents and clears the static flag on the model renderers.
    /// </summary>
    public void DestroyBuild()
    {
        // Stops the staged loading and material merging so nothing is spawned after teardown.
        StopAllCoroutines();
        for (int i = 0; i < combines.Count; i++)
        {
            // Child materials are restored before the children are despawned, so pooled objects go
            // back with their own materials.
            CombineBuildMaterial tempCombine = combines[i].GetComponent<CombineBuildMaterial>();
            if (tempCombine != null)
                tempCombine.ResetChildMaterial();
        }

        // Walks backwards so RemoveAt does not shift the entries that are still to be visited.
        for (int i = builds.Count - 1; i >= 0; i--)
        {
            GameObject tBuild = builds[i];
            ResetStaticMode(tBuild);
            LTPoolManager.Instance.Despawn(tBuild, 0.0f);

            builds.RemoveAt(i);
        }

        // Combine parents are destroyed, not pooled, and only after their children were despawned
        // out of them.
        while (combines.Count > 0)
        {
            Destroy(combines[0]);
            combines.RemoveAt(0);
        }

        Transform objModel = transform.parent.Find("model");

        if (objModel)
        {
            MeshRenderer[] objModelRender = objModel.GetComponentsInChildren<MeshRenderer>();

            if (objModelRender != null)
            {
                for (int i = 0; i < objModelRender.Length; i++)
                {
                    objModelRender[i].gameObject.isStatic = false;
                }
            }
        }

        StopCoroutine("CombineMaterial");
    }

    void ResetStaticMode(GameObject gameObject)
    {
        // Does nothing when no flags were recorded for this name; otherwise renderer i gets flag
        // i, so the stored array must be at least as long as the renderer list.
        if (!buildStaticList.ContainsKey(gameObject.name))
            return;

        Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
        bool[] staticMode = buildStaticList[gameObject.name];
        for (int i = 0; i < renders.Length; i++)
        {
            renders[i].gameObject.isStatic = staticMode[i];
        }
    }

    /// <summary>
    /// 全局死亡线
    /// </summary>
    public void CreateDeadZone()
    {
        // Adds a trigger box on the Obstacle layer at the group origin, then rebuilds deadZone
        // with the new trigger appended so CheckBuild excludes it.
        GameObject deadObj = new GameObject("死亡陷阱");
        deadObj.transform.parent = transform;
        deadObj.layer = LayerMask.NameToLayer("Obstacle");
        deadObj.transform.localPosition = Vector3.zero;
        deadObj.transform.localRotation = Quaternion.identity;
        deadObj.transform.localScale = Vector3.one;

        DeadTrigger trigger = deadObj.AddComponent<DeadTrigger>();
        BoxCollider collider = deadObj.AddComponent<BoxCollider>();
        collider.isTrigger = true;

        List<DeadTrigger> tempList = new List<DeadTrigger>();
        if (deadZone != null && deadZone.Length > 0)
        {
            tempList.AddRange(deadZone);
        }

        tempList.Add(trigger);
        deadZone = tempList.ToArray();
    }

    /// <summary>
    /// 碰撞框
    /// </summary>
    public void CreateCollision()
    {
        // Same as CreateDeadZone, but the box is a solid collider on the Ground layer and is
        // appended to boxCollider.
        GameObject collisoinObj = new GameObject("阻挡框");
        collisoinObj.transform.parent = transform;
        collisoinObj.layer = LayerMask.NameToLayer("Ground");
        collisoinObj.transform.localPosition = Vector3.zero;
        collisoinObj.transform.localRotation = Quaternion.identity;
        collisoinObj.transform.localScale = Vector3.one;

        BoxCollider collider = collisoinObj.AddComponent<BoxCollider>();

        List<GameObject> tempList = new List<GameObject>();
        if (boxCollider != null && boxCollider.Length > 0)
        {
            tempList.AddRange(boxCollider);
        }

        tempList.Add(collisoinObj);
        boxCollider = tempList.ToArray();
    }

    public void TransBuildGroupData(DataSerializableProxyBehavior target) {
        if (target == null) return;

        // The proxy's data is cast to BuildGroupData; each array there is replaced only when the
        // matching source array here is non-null.
        BuildGroupData data = (BuildGroupData)(target.GetDataSerializable());
        if (buildList != null)
        {
            data.buildList = new BuildInfoData[buildList.Length];
            for (int i = 0; i < buildList.Length; i++)
            {
                data.buildList[i] = new BuildInfoData();
                BuildGroupTransition.TransBuildInfoData(data.buildList[i], buildList[i]);
            }
        }

        if (deadZone != null)
        {
            data.deadZone = new DeadTriggerData[deadZone.Length];
            for (int i = 0; i < deadZone.Length; i++)
            {
                data.deadZone[i] = new DeadTriggerData();
                BuildGroupTransition.TransDeadTriggerData(data.deadZone[i], deadZone[i]);
            }
        }

        if (boxCollider != null)
        {
            data.boxCollider = new BoxColliderData[boxCollider.Length];
            for (int i = 0; i < boxCollider.Length; i++)
            {
                data.boxCollider[i] = new BoxColliderData();
                BuildGroupTransition.TransBoxColliderData(data.boxCollider[i], boxCollider[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds this component's lists from the proxy's stored data; it does nothing when the proxy
    /// is absent.
    /// </summary>
    public void TransBuildGroup()
    {
        DataSerializableProxyBehavior targetData = GetComponent<DataSerializableProxyBehavior>();
        if (targetData == null) return;

        BuildGroupData data = (BuildGroupData)(targetData.GetDataSerializable());

        CreateBuildGroup(data);
    }

    /// <summary>
    /// Null source arrays become empty arrays here. Dead zones and colliders are created as new
    /// child objects on every call, and their settings are applied by BuildGroupTransition.
    /// </summary>
    public void CreateBuildGroup(BuildGroupData data) {
        if (data != null)
        {
            if (data.buildList != null)
            {
                buildList = new BuildInfo[data.buildList.Length];
                for (int i = 0; i < buildList.Length; i++)
                {
                    buildList[i] = new BuildInfo();
                    BuildGroupTransition.TransBuildInfo(buildList[i], data.buildList[i]);
                }
            }
            else
            {
                buildList = new BuildInfo[0];
            }

            if (data.deadZone != null)
            {
                deadZone = new DeadTrigger[data.deadZone.Length];
                for (int i = 0; i < deadZone.Length; i++)
                {
                    GameObject objDead = new GameObject(data.deadZone[i].name);
                    DeadTrigger dealZone = objDead.AddComponent<DeadTrigger>();
                    objDead.transform.parent = transform;
                    BuildGroupTransition.TransDeadTriggerInfo(dealZone, data.deadZone[i]);
                    deadZone[i] = dealZone;
                }
            }
            else
            {
                deadZone = new DeadTrigger[0];
            }

            if (data.boxCollider != null)
            {
                boxCollider = new GameObject[data.boxCollider.Length];
                for (int i = 0; i < boxCollider.Length; i++)
                {
                    boxCollider[i] = new GameObject();
                    boxCollider[i].transform.parent = transform;
                    BuildGroupTransition.TransBoxColliderInfo(boxCollider[i], data.boxCollider[i]);
                }
            }
            else
            {
                boxCollider = new GameObject[0];
            }
        }
    }
}
