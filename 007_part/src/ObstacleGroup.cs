/*
 * Turns a group of level content into data and back, and streams that content in and out around
 * the player at run time. In the editor, SerializeObstacles records child obstacles, props and
 * buff props into info arrays, destroys those children and copies everything into
 * ObstacleGroupData through TransObstacleGroupData; CreateObstacleGroup or DeserializeObstacles
 * rebuild the objects from that data. At run time ShowObstacles allocates per-obstacle slots,
 * rolls props and buff props and initialises enemies. Update then spawns each obstacle from
 * LTPoolManager once the player is within ShowDistance and returns it when it falls behind the
 * player. PutbackObstacles hands everything back to the pools and messages the parent, and the
 * next ShowObstacles restarts the cycle.
 */
using UnityEngine;
using LanbeRa;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// ExecuteInEditMode makes Update run in the editor too, which is what drives
/// UpdateEnemyContainerInEditor on every editor frame.
/// </summary>
[ExecuteInEditMode]
public class ObstacleGroup:MonoBehaviour
{
    /// <summary>
    /// Compared as a squared distance, so 180 becomes 32400; shared by every group, for both
    /// obstacles and pickup groups.
    /// </summary>
    public static float ShowDistance = 180f;
    /// <summary>
    /// Only used for an obstacle that is already behind the player and has no ObstacleRecycle; 80
    /// squared gives the 6400 threshold.
    /// </summary>
    public static float HideDistance = 80f;

    /// <summary>
    /// Only copied into and out of ObstacleGroupData here; this class never reads it for any other
    /// decision.
    /// </summary>
    public bool canUseDriver = true;
    /// <summary>
    /// Entry i lines up with obstacleObjs[i] and obstacleComps[i]; its isSpawned and isHide flags
    /// are also the run-time state Update relies on.
    /// </summary>
    public ObstacleComponentFieldInfo[] obstacleInfoList;
    /// <summary>
    /// Indexed in step with obstacleContainers: Update feeds entry i to container i, so both arrays
    /// must have the same length and order.
    /// </summary>
    public ObstacleContainerFieldInfo[] obstacleContainerList;
    /// <summary>
    /// Filled by AddObstacles, shrunk by the ClearTelephoneFare callback and emptied by
    /// RemoveObstacles.
    /// </summary>
    public List<PickupSpawn> dropItemList = new List<PickupSpawn>();//当前障碍组存放的飞机场特殊掉落对象
    /// <summary>
    /// Allocated by ShowObstacles; a null slot means the obstacle was never spawned, lost the
    /// random roll or has already been despawned.
    /// </summary>
    GameObject[] obstacleObjs;
    /// <summary>
    /// Slots are not cleared on despawn; isHide being true is what stops Update from looking at a
    /// stale component again.
    /// </summary>
    ObstacleComponent[] obstacleComps;
    /// <summary>
    /// True only while RemoveObstacles runs, so callbacks fired by DestroySelf cannot remove items
    /// from dropItemList while the loop walks it.
    /// </summary>
    bool isClear = false;

    /// <summary>
    /// Entry i of propSpawnInfos maps to props[i]; props holds the pooled object or null when the
    /// roll failed.
    /// </summary>
    public PropSpawnInfo[] propSpawnInfos;
    GameObject[] props;

    /// <summary>
    /// Entry i maps to buffProps[i], with the same null-on-failed-roll meaning as props.
    /// </summary>
    public BuffPropInfo[] buffPropInfos;
    GameObject[] buffProps;

    /// <summary>
    /// Unlike obstacles and props, these stay as live components; their isSpawned and
    /// isTriggerCreate flags decide whether Update shows them.
    /// </summary>
    public PickupSpawnGroup[] pickupGroups;
    public CameraParameterRecorder[] cameraParmRecord;
    public MultiFuncTrigger[] multiFuncTriggers;
    public ObstacleContainer[] obstacleContainers;

    public EnemyControl[] enemys;
    public AirEnemyControl[] airEnemys;

    public WalkerControl[] walkerArray;
    public BossControl[] bossArray;
    public StoryControl[] storyControl;
    public TutorialShow[] tutorialShow;

    public EnemyContainer[] enemyContainer;

    /// <summary>
    /// Taken from PlayerControl in OnEnable; while it is null the run-time part of Update does
    /// nothing.
    /// </summary>
    public Transform playerTrans;
    /// <summary>
    /// Cached in Awake; PutbackObstaclesCoroutine compares parents against it to return only props
    /// still attached to this group.
    /// </summary>
    public Transform Self;

    /// <summary>
    /// Set by ShowObstacles when there are obstacles or pickup groups, cleared by PutbackObstacles;
    /// gates all run-time streaming in Update.
    /// </summary>
    bool startShow;
    /// <summary>
    /// One-shot flag: ShowObstacles sets it and the next running frame of Update initialises the
    /// containers and clears it.
    /// </summary>
    bool showAllContainer;
    public bool showGizmos;

    /// <summary>
    /// Objects registered through addPickupSpawnToList; each one must carry a PickupSpawn, since
    /// putback calls DestroySelf on it.
    /// </summary>
    List<GameObject> addPickupSpawnList = new List<GameObject>();

    public void Awake()
    {
        // Cached here rather than in OnEnable so it is ready before any Update or ShowObstacles
        // call.
        Self = transform;
    }

    public void OnEnable()
    {
        // If the player does not exist yet when the group is enabled, playerTrans stays null until
        // something else assigns the public field.
        if (PlayerControl.Instance != null)
            playerTrans = PlayerControl.Instance.trans;
    }

    public void OnDrawGizmos()
    {
        // Gizmo drawing is opt-in per group through showGizmos.
        if (!showGizmos) return;
        DrawEnemy(enemys);
        DrawEnemy(airEnemys);
        DrawEnemy(walkerArray);
        DrawEnemy(bossArray);
    }

    public void Update()
    {
        // Editor branch: keeps enemy container IDs renumbered while the designer edits the
        // hierarchy.
        if (!Application.isPlaying)
        {
            // 编辑器模式下每帧修改ID，动态改变MoveEnemy中EnemyControl对应的ID
            UpdateEnemyContainerInEditor();
        }
        else
        {
            // No spawning, despawning or pickup showing happens in any state other than Running,
            // so flags simply wait until play resumes.
            if (Master.GameState != GameState.Running)
            {
                return;
            }
            if (playerTrans == null) return;
            if (startShow == false) return;

            // Containers are deserialised and initialised on the first running frame after
            // ShowObstacles, before any obstacle in that frame asks GetObstacleContainerTrans for
            // its parent.
            if (showAllContainer)
            {
                showAllContainer = false;
                if (obstacleContainers != null)
                {
                    for (int i = 0; i < obstacleContainers.Length; i++)
                    {
                        if (null != obstacleContainers[i])
                        {
                            obstacleContainers[i].Deserialize(obstacleContainerList[i]);
                            obstacleContainers[i].Init();
                        }
                    }
                }
            }

            // Each frame every obstacle entry is in exactly one phase: not yet spawned, live
            // (isSpawned and not isHide), or finished (isHide).
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                // The saved local position is converted through the group transform, so moving the
                // group moves every spawn point with it.
                Vector3 pos = Self.TransformPoint(obstacleInfoList[i].localPosition);
                if (!obstacleInfoList[i].isSpawned)
                {
                    // Example: an entry 150 units away gives 22500 < 32400 and spawns; at 200
                    // units 40000 fails and it waits for a later frame.
                    if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
                    {
                        // isSpawned is set before the random roll, so an entry that loses the roll
                        // is not rolled again until PutbackObstacles resets it.
                        obstacleInfoList[i].isSpawned = true;
                        obstacleInfoList[i].isHide = false;
                        // Random.Range(0, 101) with ints yields 0 to 100, so the roll is 0.00 to
                        // 1.00; with randomRate 0.3 a roll of 0.31 or more hides it, giving 31 in
                        // 101 chances to appear.
                        if (obstacleInfoList[i].random && Random.Range(0, 101) / 100f > obstacleInfoList[i].randomRate)
                        {
                            obstacleInfoList[i].isHide = true;
                        }
                        else
                        {
                            // When the pool returns null, isHide stays false but obstacleComps[i]
                            // is null, so the live branch below skips this entry from then on.
                            GameObject spawn = LTPoolManager.Instance.Spawn("Obstacle", obstacleInfoList[i].obstacleID);
                            if (spawn != null)
                            {
                                spawn.SetActive(true);
                                // Passing true lets a spline-type container hand back its child
                                // from AddChildInSplineMode instead of its own transform.
                                Transform containerTrans = GetObstacleContainerTrans(obstacleInfoList[i].containerId, true);
                                // An unmatched containerId makes the obstacle a direct child of
                                // the group.
                                spawn.transform.parent = containerTrans == null ? transform : containerTrans;
                                ObstacleComponent com = spawn.GetComponent<ObstacleComponent>();
                                // Stored even when null; the live branch checks for null before
                                // using it.
                                obstacleComps[i] = com;
                                if (com != null)
                                {
                                    if (obstacleInfoList[i] != null)
                                        com.Deserialize(obstacleInfoList[i], true);
                                    com.Init();
                                }
                                obstacleObjs[i] = spawn;
                            }
                        }
                    }
                }
                else if (obstacleInfoList[i].isHide == false)
                {
                    // Live obstacles are checked for two ways out: the component asks to be
                    // recycled, or the player has left it behind.
                    if (obstacleComps[i] != null)
                    {
                        // A component that flags isRecycle is returned at once, whatever its
                        // distance from the player.
                        if (obstacleComps[i].isRecycle)
                        {
                            obstacleInfoList[i].isHide = true;
                            LTPoolManager.Instance.Despawn(obstacleObjs[i]);
                            obstacleObjs[i] = null;
                        }
                        else if (obstacleComps[i].isPause == false)
                        {
                            // Uses the component's current ObstacleTrans position rather than the
                            // saved spawn point, so moving obstacles are judged where they are
                            // now.
                            Vector3 tmpPos = obstacleComps[i].ObstacleTrans.position;
                            // A negative dot product with the player's forward means the obstacle
                            // lies behind the player; anything ahead is kept regardless of
                            // distance.
                            if (Vector3.Dot(tmpPos - playerTrans.position, playerTrans.forward) < 0)
                            {
                                ObstacleRecycle recycle = obstacleComps[i].GetComponent<ObstacleRecycle>();
                                if (recycle != null)
                                {
                                    // ObstacleRecycle replaces HideDistance with its own
                                    // per-obstacle distance, compared in squared form the same
                                    // way.
                                    if (Vector3.SqrMagnitude(tmpPos - playerTrans.position) > recycle.distance * recycle.distance)
                                    {
                                        obstacleInfoList[i].isHide = true;
                                        LTPoolManager.Instance.Despawn(obstacleObjs[i]);
                                        obstacleObjs[i] = null;
                                    }
                                }
                                else if (Vector3.SqrMagnitude(tmpPos - playerTrans.position) > HideDistance * HideDistance)
                                {
                                    obstacleInfoList[i].isHide = true;
                                    LTPoolManager.Instance.Despawn(obstacleObjs[i]);
                                    obstacleObjs[i] = null;
                                }
                            }
                        }
                    }
                }
            }

            // Pickup groups use the same ShowDistance rule, but groups marked isTriggerCreate are
            // skipped because they are not shown by distance here.
            if (pickupGroups != null)
            {
                for (int i = 0; i < pickupGroups.Length; i++)
                {
                    if (pickupGroups[i].isSpawned == false && pickupGroups[i].isTriggerCreate == false)
                    {
                        // Distance is measured from the group's starting pickup position, not from
                        // the group object.
                        Vector3 pos = pickupGroups[i].StartPickupPosition();
                        if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
                        {
                            pickupGroups[i].ShowPickup();
                            // isSpawned keeps the group from being shown twice;
                            // PutbackObstaclesCoroutine resets it.
                            pickupGroups[i].isSpawned = true;
                        }
                    }
                }
            }
        }
    }

    //列表保存当前障碍组下的怪物，管道以及死亡主通道
    List<EnemyContainer> enemyContainerList = new List<EnemyContainer>();

    /// <summary>
    /// 编辑器下动态修改怪物、管道以及死亡主通道的ID
    /// </summary>
    private void UpdateEnemyContainerInEditor()
    {
        // Passing true includes inactive containers so hidden ones are numbered too.
        EnemyContainer[] tmpCon = transform.GetComponentsInChildren<EnemyContainer>(true);
        List<EnemyContainer> tmpListCon = new List<EnemyContainer>();
        if (tmpCon != null && tmpCon.Length > 0)
        {
            tmpListCon.AddRange(tmpCon);
            // Sorting by the current IDs keeps the designer's relative order before renumbering;
            // for example IDs 3, 7, 5 sort to 3, 5, 7 and become 1, 2, 3.
            tmpListCon.Sort(ComparisonEnemyID);
            for (int i = 0; i < tmpListCon.Count; ++i)
            {
                // IDs are rewritten to run from 1 with no gaps, matching what CreateEnemyContainer
                // produces.
                tmpListCon[i].containerID = i + 1;
                // Every enemy type under the container gets the new ID, which is what
                // GetEnemyContainer later matches when CreateObstacleGroup re-parents enemies.
                ResetEnemyContainerId<EnemyControl>(tmpListCon[i].gameObject, i + 1);
                ResetEnemyContainerId<AirEnemyControl>(tmpListCon[i].gameObject, i + 1);
                ResetEnemyContainerId<WalkerControl>(tmpListCon[i].gameObject, i + 1);
                ResetEnemyContainerId<BossControl>(tmpListCon[i].gameObject, i + 1);
            }
        }
        // Rebuilt every editor frame, so the field always mirrors the hierarchy; it becomes an
        // empty array when no container exists.
        enemyContainer = tmpListCon.ToArray();
    }

    /// <summary>
    /// 增加奖励磁铁或喷气背包降落伞
    /// </summary>
    /// <param name="spawn"></param>
    public void AddObstacles(PickupSpawn spawn)
    {
        // The group's ClearTelephoneFare is handed over as the callback so the item can take
        // itself out of dropItemList.
        dropItemList.Add(spawn);
        spawn.Init(true, ClearTelephoneFare);
    }

    /// <summary>
    /// 清除飞机场节点
    /// </summary>
    /// <param name="pickupSpawn">吸附目标</param>
    private void ClearTelephoneFare(PickupSpawn pickupSpawn)
    {
        // Ignored during RemoveObstacles, which clears the whole list itself after its loop.
        if (isClear) return;
        dropItemList.Remove(pickupSpawn);
    }

    /// <summary>
    /// 清理列表中所有飞机场节点和奖励磁铁以及喷气背包降落伞
    /// </summary>
    private void RemoveObstacles()
    {
        // Set before the loop so DestroySelf callbacks see it and leave the list alone while it is
        // being walked.
        isClear = true;
        for (int i = 0; i < dropItemList.Count; ++i)
        {
            if (dropItemList[i] != null)
            {
                dropItemList[i].DestroySelf();
            }
        }
        // Cleared after the loop because the callbacks above were blocked from removing anything.
        dropItemList.Clear();
        isClear = false;
    }

    /// <summary>
    /// Starts one show cycle; pair each call with PutbackObstacles before calling it again, since
    /// the arrays here are reallocated each time.
    /// </summary>
    public void ShowObstacles()
    {
        // Container initialisation is deferred to the next running Update frame rather than done
        // here.
        showAllContainer = true;
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // Fresh slot arrays sized to obstacleInfoList; Update indexes them with the same i.
            obstacleObjs = new GameObject[obstacleInfoList.Length];
            obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
            startShow = true;
        }
        if (propSpawnInfos != null)
        {
            props = new GameObject[propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                // Float roll in 0 to 1; with showRate 0.25 the prop appears about a quarter of the
                // time, and a showRate of 0 never spawns it.
                if (Random.Range(0, 1f) < propSpawnInfos[i].showRate)
                {
                    // Props come from the "Props" pool by spawnID and are parented to the group so
                    // putback can find them by parent.
                    GameObject go = LTPoolManager.Instance.Spawn("Props", propSpawnInfos[i].spawnID);
                    if (go != null)
                    {
                        go.transform.parent = transform;
                        go.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
                        go.SetActive(true);
                        props[i] = go;
                    }
                }
            }
        }
        // Pickup groups alone are enough to enable startShow, so Update runs its pickup loop even
        // for a group with no obstacles.
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            startShow = true;

            List<PickupSpawnGroup> tmpList = new List<PickupSpawnGroup>();
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                if (pickupGroups[i].isTriggerCreate == false)
                {
                    tmpList.Add(pickupGroups[i]);
                }
            }
        }
        if (buffPropInfos != null)
        {
            buffProps = new GameObject[buffPropInfos.Length];
            for (int i = 0; i < buffPropInfos.Length; i++)
            {
                if (Random.Range(0, 1f) < buffPropInfos[i].showRate)
                {
                    // Buff props come from the "Buff" pool; each pooled object must carry a
                    // BaseBuffProp component.
                    GameObject go = LTPoolManager.Instance.Spawn("Buff", buffPropInfos[i].spawnID);
                    if (go != null)
                    {
                        go.transform.parent = transform;
                        BaseBuffProp buffProp = go.GetComponent<BaseBuffProp>();
                        buffProp.DeSerialize(buffPropInfos[i]);
                        go.SetActive(true);
                        buffProps[i] = go;
                        // Marks the buff prop as placed by the level rather than given as a
                        // reward.
                        buffProp.isReward = false;
                    }
                }
            }
        }
        // Every enemy, air enemy, walker and boss is initialised on each show, since putback does
        // not re-create them.
        InitEnemy(enemys);
        InitEnemy(airEnemys);
        InitEnemy(walkerArray);
        InitEnemy(bossArray);
    }

    /// <summary>
    /// Ends a show cycle; Update stops streaming immediately because startShow is cleared first.
    /// </summary>
    public void PutbackObstacles()
    {
        startShow = false;
        // Resetting isSpawned lets the next ShowObstacles spawn every entry again; isHide is reset
        // at spawn time in Update.
        for (int i = 0; i < obstacleInfoList.Length; i++)
            obstacleInfoList[i].isSpawned = false;

        // Special drop items are destroyed before the pooled objects are returned.
        RemoveObstacles();

        PutbackObstaclesCoroutine();
    }

    private void PutbackObstaclesCoroutine()
    {
        if (obstacleObjs != null && obstacleObjs.Length > 0)
        {
            // Walks the slots in reverse; already despawned slots are null and skipped.
            for (int i = obstacleObjs.Length - 1; i >= 0; i--)
            {
                if (obstacleObjs[i] != null)
                {
                    LTPoolManager.Instance.Despawn(obstacleObjs[i]);
                }
            }
        }

        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                // Only props still parented to the group are returned, so a prop that has been
                // moved under another parent is left alone.
                if (props[i] != null && props[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(props[i]);
                }
            }
        }

        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                // Only shown groups need hiding; HidePickup is called for each index of pickupArr.
                if (pickupGroups[i].isSpawned == true)
                {
                    for (int j = 0; j < pickupGroups[i].pickupArr.Length; j++)
                    {
                        pickupGroups[i].HidePickup(j);
                    }
                }
                // Cleared for every group, shown or not, so the next cycle starts from a clean
                // state.
                pickupGroups[i].isSpawned = false;
            }
        }
        if (buffProps != null)
        {
            for (int i = 0; i < buffProps.Length; i++)
            {
                if (buffProps[i] != null && buffProps[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(buffProps[i]);
                }
            }
        }

        //回收奖励磁铁和墙
        if (addPickupSpawnList.Count > 0)
        {
            // Count is read once; DestroySelf is assumed not to change this list, which is cleared
            // after the loop.
            int count = addPickupSpawnList.Count;
            for (int i = 0; i < count; ++i)
            {
                addPickupSpawnList[i].GetComponent<PickupSpawn>().DestroySelf();
            }
            addPickupSpawnList.Clear();
        }

        // 使用重构回收地图接口状态
        transform.parent.SendMessage("OnPutbackObstaclesObstacleOver");
    }


    /// <summary>
    /// Registers an object to be destroyed on putback; with isSetParent false it keeps its current
    /// parent but is still destroyed.
    /// </summary>
    public void addPickupSpawnToList(GameObject spawn, bool isSetParent = true)
    {
        if (isSetParent)
            spawn.transform.parent = transform;
        addPickupSpawnList.Add(spawn);
    }

    /// <summary>
    /// Editor tool that turns the live child objects into info arrays and deletes those children,
    /// so the saved prefab keeps only data.
    /// </summary>
    [ContextMenu("SerializeObstacles")]
    public void SerializeObstacles()
    {
        List<ObstacleComponent> coms = new List<ObstacleComponent>();

        ObstacleComponent[] aliveCompoents = GetComponentsInChildren<ObstacleComponent>();

        // Passing true includes inactive obstacles, so hidden ones are serialised too.
        ObstacleComponent[] deadComponents = transform.GetComponentsInChildren<ObstacleComponent>(true);

        if (deadComponents != null)
        {
            for (int i = 0; i < deadComponents.Length; i++)
            {
                // An obstacleID of 0 aborts the whole method before any array is written or any
                // object destroyed.
                if (deadComponents[i].obstacleID == 0)
                {
                    Logger.Error(deadComponents[i].name + " 的 ObstacleID == 0");
                    return;
                }
                coms.Add(deadComponents[i]);
            }
        }

        if (coms != null && coms.Count > 0)
        {
            // The array is only replaced when at least one obstacle exists; otherwise the previous
            // obstacleInfoList is kept.
            obstacleInfoList = new ObstacleComponentFieldInfo[coms.Count];
            // Entry i comes from component i, so the info order matches the hierarchy order
            // returned by GetComponentsInChildren.
            for (int i = coms.Count - 1; i >= 0; i--)
            {
                obstacleInfoList[i] = coms[i].Serialized();
                // The object is destroyed right after it is serialised; DeserializeObstacles is
                // how it is brought back in the editor.
                DestroyImmediate(coms[i].gameObject);
            }
        }

        // Props follow the same serialise-then-destroy pattern, keeping hierarchy order in
        // propSpawnInfos.
        PropSpawn[] propSpawns = GetComponentsInChildren<PropSpawn>(true);
        if (propSpawns != null && propSpawns.Length > 0)
        {
            propSpawnInfos = new PropSpawnInfo[propSpawns.Length];
            for (int i = propSpawns.Length - 1; i >= 0; i--)
            {
                propSpawnInfos[i] = propSpawns[i].Serialize();
                DestroyImmediate(propSpawns[i].gameObject);
            }
        }

        // Pickup groups are not destroyed; they serialise themselves in place and keep their
        // container link.
        pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                ObstacleContainer container = pickupGroups[i].transform.parent.GetComponent<ObstacleContainer>();
                // A group whose parent has no ObstacleContainer gets containerId 0, which
                // CreateObstacleGroup treats as parenting to the group itself unless a container
                // uses that ID.
                pickupGroups[i].containerId = container == null ? 0 : container.containerId;
                pickupGroups[i].Serialize();
            }
        }

        // Buff props also use serialise-then-destroy, filling buffPropInfos in hierarchy order.
        BaseBuffProp[] buffProps = GetComponentsInChildren<BaseBuffProp>(true);
        if (buffProps != null && buffProps.Length > 0)
        {
            buffPropInfos = new BuffPropInfo[buffProps.Length];
            for (int i = buffProps.Length - 1; i >= 0; i--)
            {
                buffPropInfos[i] = buffProps[i].Serialize();
                DestroyImmediate(buffProps[i].gameObject);
            }
        }

        // Container info is rebuilt with the same length and order as obstacleContainers, leaving
        // null where a container is missing.
        if (obstacleContainers != null)
        {
            obstacleContainerList = new ObstacleContainerFieldInfo[obstacleContainers.Length];
            for (int i = 0; i < obstacleContainers.Length; i++)
            {
                if (obstacleContainers[i] != null)
                {
                    obstacleContainerList[i] = obstacleContainers[i].Serialized();
                }
            }
        }

        cameraParmRecord = GetComponentsInChildren<CameraParameterRecorder>(true);
        if (cameraParmRecord != null && cameraParmRecord.Length > 0)
        {
            //过滤障碍摄像机的配置
            List<CameraParameterRecorder> tmpCmraRecd = new List<CameraParameterRecorder>();
            tmpCmraRecd.AddRange(cameraParmRecord);
            // RemoveAt(i--) steps the index back so the element that slides into position i is
            // still checked.
            for (int i = 0; i < tmpCmraRecd.Count; ++i)
            {
                // Recorders sitting on the same object as an ObstacleComponent are dropped from
                // the group's camera list.
                if (tmpCmraRecd[i].GetComponent<ObstacleComponent>())
                    tmpCmraRecd.RemoveAt(i--);
            }
            cameraParmRecord = tmpCmraRecd.ToArray();
        }

        // Enemies, triggers, story and tutorial objects are only collected, not destroyed, before
        // the data copy below.
        enemys = GetComponentsInChildren<EnemyControl>(true);
        airEnemys = GetComponentsInChildren<AirEnemyControl>(true);
        walkerArray = GetComponentsInChildren<WalkerControl>(true);
        bossArray = GetComponentsInChildren<BossControl>(true);
        multiFuncTriggers = GetComponentsInChildren<MultiFuncTrigger>(true);
        storyControl = GetComponentsInChildren<StoryControl>(true);
        tutorialShow = GetComponentsInChildren<TutorialShow>(true);

        // Copies everything gathered above into the data component; TransObstacleGroupData does
        // nothing when that component is absent.
        TransObstacleGroupData(this.GetComponent<DataSerializableProxyBehavior>());
    }

    [ContextMenu("DeserializeObstacles")]
    public void DeserializeObstacles()
    {
        // 移除FileSystem里的缓存
        XMLManager.DestoryInstance();

        // Each category is only rebuilt when none of its components exist under the group, so
        // running this twice does not create duplicates.
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            if (GetComponentsInChildren<ObstacleComponent>() == null || GetComponentsInChildren<ObstacleComponent>().Length == 0)
            {
                for (int i = 0; i < obstacleInfoList.Length; i++)
                {
                    // Editor-time spawn, placed under its container's own transform because
                    // GetObstacleContainerTrans is called with false.
                    GameObject spawn = LTPoolManager.Instance.Spawn_Editor("Obstacle", obstacleInfoList[i].obstacleID);
                    if (spawn != null)
                    {
                        Transform containerTrans = GetObstacleContainerTrans(obstacleInfoList[i].containerId, false);
                        spawn.transform.parent = containerTrans == null ? transform : containerTrans;
                        // The saved local transform is applied after parenting so it is relative
                        // to the chosen container or the group.
                        spawn.transform.localPosition = obstacleInfoList[i].localPosition;
                        spawn.transform.localRotation = obstacleInfoList[i].localRotation;
                        spawn.transform.localScale = obstacleInfoList[i].localScale;
                        ObstacleComponent com = spawn.GetComponent<ObstacleComponent>();
                        com.Deserialize(obstacleInfoList[i]);
                    }
                }
            }
        }

        // Props are recreated only when no PropSpawn exists under the group.
        if (propSpawnInfos != null && (GetComponentsInChildren<PropSpawn>() == null || GetComponentsInChildren<PropSpawn>().Length == 0))
        {
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                GameObject go = LTPoolManager.Instance.Spawn_Editor("Props", propSpawnInfos[i].spawnID);
                if (go != null)
                {
                    go.transform.parent = transform;
                    go.GetComponent<PropSpawn>().DeSerialize(propSpawnInfos[i]);
                }
            }
        }

        // Pickup groups rebuild their own pickups when no PickupSpawn is present under the group.
        if (pickupGroups != null && (GetComponentsInChildren<PickupSpawn>() == null || GetComponentsInChildren<PickupSpawn>().Length == 0))
        {
            for (int i = 0; i < pickupGroups.Length; ++i)
            {
                pickupGroups[i].Deserialize();
            }
        }
        // Buff props are recreated only when no BaseBuffProp exists under the group.
        if (buffPropInfos != null && (GetComponentsInChildren<BaseBuffProp>() == null || GetComponentsInChildren<BaseBuffProp>().Length == 0))
        {
            for (int i = 0; i < buffPropInfos.Length; i++)
            {
                GameObject go = LTPoolManager.Instance.Spawn_Editor("Buff", buffPropInfos[i].spawnID);
                if (go != null)
                {
                    go.transform.parent = transform;
                    go.GetComponent<BaseBuffProp>().DeSerialize(buffPropInfos[i]);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first container with a matching ID, or null when the array is null or nothing
    /// matches; callers fall back to the group transform.
    /// </summary>
    public Transform GetObstacleContainerTrans(int id, bool isPlaying)
    {
        if (obstacleContainers != null)
        {
            for (int i = 0; i < obstacleContainers.Length; ++i)
            {
                if (obstacleContainers[i] != null && obstacleContainers[i].containerId == id)
                {
                    // In the editor, or for containers of type 移动, objects go directly under the
                    // container; otherwise the container prepares a spline child and objects go
                    // under that.
                    if (obstacleContainers[i].type == ObstacleContainer.ContainerType.移动 || !isPlaying)
                    {
                        return obstacleContainers[i].transform;
                    }
                    else
                    {
                        obstacleContainers[i].AddChildInSplineMode();
                        return obstacleContainers[i].Child;
                    }
                }
            }
        }
        return null;
    }


    /// <summary>
    /// Editor helper that adds an empty coin pickup group at the group origin and appends it to
    /// pickupGroups.
    /// </summary>
    public void CreateCoinSpline()
    {
        GameObject go = new GameObject("金币");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        var coin = go.AddComponent<PickupSpawnGroup>();
        // The SpawnCreater component is looked up by type name through System.Type.GetType.
        go.AddComponent(System.Type.GetType("SpawnCreater"));
        var tmpList = new List<PickupSpawnGroup>();
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            tmpList.AddRange(pickupGroups);
        }
        tmpList.Add(coin);
        pickupGroups = tmpList.ToArray();
    }

    /// <summary>
    /// Editor helper that captures the current camera field of view, far clip plane and target
    /// offset into a new recorder.
    /// </summary>
    public void CreateCameraParameterRecored()
    {
        GameObject go = new GameObject("替换相机参数");
        go.transform.parent = transform;
        go.layer = LayerMask.NameToLayer("Obstacle");
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        var cameraParameterRecorder = go.AddComponent<CameraParameterRecorder>();
        // GameObject.Find returns null when no active object has that name, so this needs a
        // CameraBox with a CameraFollow in the open scene.
        var cameraFollow = GameObject.Find("CameraBox").GetComponent<CameraFollow>();
        Camera cam = cameraFollow.GetComponentInChildren<Camera>();
        cameraParameterRecorder.fileOfView = cam.fieldOfView;
        cameraParameterRecorder.farClipPlane = cam.farClipPlane;
        cameraParameterRecorder.targetPos = cameraFollow.target.localPosition;
        cameraParameterRecorder.targetRot = cameraFollow.target.localEulerAngles;
        // A trigger SphereCollider is required because TransObstacleGroupData reads its center and
        // radius for every recorder.
        var collider = go.AddComponent<SphereCollider>();
        collider.isTrigger = true;
    }

    /// <summary>
    /// Editor helper that adds a trigger container and then renames and renumbers every container
    /// so IDs equal index plus one.
    /// </summary>
    public void CreateObstacleContainer()
    {
        var go = new GameObject();
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        var collider = go.AddComponent<BoxCollider>();
        go.layer = LayerMask.NameToLayer("Obstacle");
        collider.isTrigger = true;
        var container = go.AddComponent<ObstacleContainer>();
        container.moveObstacleAttribute = new MoveObstacleAttribute();
        container.splineObstacleAttribute = new SplineObstacleAttribute();
        var tmpList = new List<ObstacleContainer>();
        if (obstacleContainers != null && obstacleContainers.Length > 0)
        {
            tmpList.AddRange(obstacleContainers);
        }
        tmpList.Add(container);
        obstacleContainers = tmpList.ToArray();
        // Renumbering may change the IDs of existing containers, which obstacles and pickup groups
        // reference through containerId.
        for (int i = 0; i < obstacleContainers.Length; ++i)
        {
            tmpList[i].name = "障碍组容器" + (i + 1);
            tmpList[i].containerId = i + 1;
        }
    }

    /// <summary>
    /// Editor helper that adds an empty EnemyControl at the group origin.
    /// </summary>
    public void CreateEnemy()
    {
        var go = new GameObject("怪物")
        {
            transform =
                    {
                        parent = transform,
                        localPosition = Vector3.zero,
                        localRotation = Quaternion.identity,
                        localScale = Vector3.one
                    }
        };
        var @enum = go.AddComponent<EnemyControl>();
    }

    /// <summary>
    /// Editor helper that adds an AirEnemyControl together with AttackTarget and AttackControl
    /// child objects at its origin.
    /// </summary>
    public void CreateAirEnemy()
    {
        var go = new GameObject("飞行怪物");
        var trans = go.transform;
        trans.parent = transform;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
        var ene = go.AddComponent<AirEnemyControl>();
        if (trans.childCount == 0)
        {
            var attackTarget = new GameObject("AttackTarget").transform;
            attackTarget.parent = trans;
            attackTarget.localScale = Vector3.one;
            attackTarget.localPosition = Vector3.zero;
            var attackControl = new GameObject("AttackControl").transform;
            attackControl.parent = trans;
            attackControl.localScale = Vector3.one;
            attackControl.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Editor helper for a story trigger on the Obstacle layer with a trigger BoxCollider.
    /// </summary>
    public void CreateStoryControl()
    {
        var go = new GameObject("剧情");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = LayerMask.NameToLayer("Obstacle");
        var steryControl = go.AddComponent<StoryControl>();
        var trigger = go.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
    }

    /// <summary>
    /// Editor helper for a tutorial trigger; it uses the Item layer and a trigger SphereCollider.
    /// </summary>
    public void CreateTutorialShow()
    {
        var go = new GameObject("新手教学");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = LayerMask.NameToLayer("Item");
        var tutorialShow = go.AddComponent<TutorialShow>();
        var trigger = go.AddComponent<SphereCollider>();
        trigger.isTrigger = true;
    }

    /// <summary>
    /// Editor helper for a multi-function trigger; its SphereCollider is read by
    /// TransObstacleGroupData.
    /// </summary>
    public void CreateTrigger()
    {
        var go = new GameObject("多功能触发器");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        var trigger = go.AddComponent<MultiFuncTrigger>();
        var collider = go.AddComponent<SphereCollider>();
        collider.isTrigger = true;
    }

    /// <summary>
    /// Editor helper that adds a WalkerControl with a Dest child at the walker's origin.
    /// </summary>
    public void CreateWalker()
    {
        var go = new GameObject("Walker");

        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.AddComponent<WalkerControl>();

        var goo = new GameObject("Dest");
        var dest = goo.transform;
        dest.parent = go.transform;
        dest.localPosition = Vector3.zero;
        dest.localRotation = Quaternion.identity;
    }


    /// <summary>
    /// Editor helper that adds an empty BossControl at the group origin.
    /// </summary>
    public void CreateBoss()
    {
        var go = new GameObject("Boss")
        {
            transform =
                    {
                        parent = transform,
                        localPosition = Vector3.zero,
                        localRotation = Quaternion.identity,
                        localScale = Vector3.one
                    }
        };
        go.AddComponent<BossControl>();
    }


    /// <summary>
    /// Renumbers existing enemy containers from 1 in their current ID order, then adds a new one
    /// numbered count plus one; with three existing containers the new one gets 4.
    /// </summary>
    public void CreateEnemyContainer()
    {
        EnemyContainer[] tmpCon = transform.GetComponentsInChildren<EnemyContainer>(true);
        List<EnemyContainer> tmpListCon = new List<EnemyContainer>();
        if (tmpCon != null && tmpCon.Length > 0)
        {
            tmpListCon.AddRange(tmpCon);
            tmpListCon.Sort(ComparisonEnemyID);
            for (int i = 0; i < tmpListCon.Count; ++i)
            {
                tmpListCon[i].containerID = i + 1;
            }
        }

        var go = new GameObject("怪物组容器");
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        var enemyCon = go.AddComponent<EnemyContainer>();
        enemyCon.containerID = tmpListCon.Count + 1;
        tmpListCon.Add(enemyCon);
        enemyContainer = tmpListCon.ToArray();
    }

    /// <summary>
    /// Ascending order by containerID; List.Sort is not stable, so containers sharing an ID may end
    /// up numbered in either order.
    /// </summary>
    private int ComparisonEnemyID(EnemyContainer a, EnemyContainer b)
    {
        if (a.containerID > b.containerID)
            return 1;
        else if (a.containerID < b.containerID)
            return -1;
        else
            return 0;
    }

    #region 序列化
    /// <summary>
    /// Fills the data object field by field; arrays are sized to match the live arrays so indices
    /// line up between the two.
    /// </summary>
    public void TransObstacleGroupData(DataSerializableProxyBehavior target)
    {
        if (target == null) return;
        // The cast requires the proxy's data to be an ObstacleGroupData.
        ObstacleGroupData data = (ObstacleGroupData)target.GetDataSerializable();

        data.canUseDriver = canUseDriver;

        if (obstacleInfoList != null)
        {
            data.obstacleInfoList = new ObstacleComponentFieldInfoData[obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; ++i)
            {
                // A null info entry leaves a null slot in the data array rather than shifting
                // later entries.
                if (obstacleInfoList[i] != null)
                {
                    data.obstacleInfoList[i] = new ObstacleComponentFieldInfoData();
                    ObstacleGroupTransition.TransObstacleComponentFiledInfoData(data.obstacleInfoList[i], obstacleInfoList[i]);
                }
            }
        }

        if (obstacleContainerList != null)
        {
            data.obstacleContainerList = new ObstacleContainerFieldInfoData[obstacleContainerList.Length];
            for (int i = 0; i < obstacleContainerList.Length; ++i)
            {
                if (obstacleContainerList[i] != null)
                {
                    data.obstacleContainerList[i] = new ObstacleContainerFieldInfoData();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfoData(data.obstacleContainerList[i], obstacleContainerList[i]);
                }
            }
        }

        // Prop and buff prop infos are copied entry by entry without a per-entry null check.
        if (propSpawnInfos != null)
        {
            data.propSpawnInfos = new PropSpawnInfoData[propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; ++i)
            {
                data.propSpawnInfos[i] = new PropSpawnInfoData();
                ObstacleGroupTransition.TransPropSpawnInfoData(data.propSpawnInfos[i], propSpawnInfos[i]);
            }
        }

        if (buffPropInfos != null)
        {
            data.buffPropInfos = new BuffPropInfoData[buffPropInfos.Length];
            for (int i = 0; i < buffPropInfos.Length; ++i)
            {
                data.buffPropInfos[i] = new BuffPropInfoData();
                ObstacleGroupTransition.TransBuffPropInfoData(data.buffPropInfos[i], buffPropInfos[i]);
            }
        }

        if (pickupGroups != null)
        {
            data.pickupGroups = new PickupSpawnGroupData[pickupGroups.Length];
            for (int i = 0; i < pickupGroups.Length; ++i)
            {
                data.pickupGroups[i] = new PickupSpawnGroupData();
                ObstacleGroupTransition.TransPickupGroupData(data.pickupGroups[i], pickupGroups[i]);
            }
        }

        if (cameraParmRecord != null)
        {
            data.cameraParameterRecord = new CameraParameterRecorderData[cameraParmRecord.Length];
            for (int i = 0; i < cameraParmRecord.Length; ++i)
            {
                data.cameraParameterRecord[i] = new CameraParameterRecorderData();
                // Collider center and radius are stored here because they live on the
                // SphereCollider, not on the recorder; each recorder object must have one.
                SphereCollider collider = cameraParmRecord[i].GetComponent<SphereCollider>();
                data.cameraParameterRecord[i].colliderCenter = collider.center;
                data.cameraParameterRecord[i].colliderRadius = collider.radius;
                ObstacleGroupTransition.TransCameraParamRecordData(data.cameraParameterRecord[i], cameraParmRecord[i]);
            }
        }

        if (multiFuncTriggers != null)
        {
            data.multiTriggerData = new MultiFuncTriggerData[multiFuncTriggers.Length];
            for (int i = 0; i < multiFuncTriggers.Length; ++i)
            {
                data.multiTriggerData[i] = new MultiFuncTriggerData();
                // Multi-function triggers store their SphereCollider shape the same way as camera
                // recorders.
                SphereCollider collider = multiFuncTriggers[i].GetComponent<SphereCollider>();
                data.multiTriggerData[i].colliderCenter = collider.center;
                data.multiTriggerData[i].colliderRadius = collider.radius;
                ObstacleGroupTransition.TransMultiFuncTriggerData(multiFuncTriggers[i], data.multiTriggerData[i]);
            }
        }

        if (enemys != null)
        {
            data.enemys = new EnemyControlData[enemys.Length];
            for (int i = 0; i < enemys.Length; ++i)
            {
                data.enemys[i] = new EnemyControlData();
                ObstacleGroupTransition.TransEnemyControlData(data.enemys[i], enemys[i]);
            }
        }

        if (airEnemys != null)
        {
            data.airEnemys = new AirEnemyControlData[airEnemys.Length];
            for (int i = 0; i < airEnemys.Length; ++i)
            {
                data.airEnemys[i] = new AirEnemyControlData();
                ObstacleGroupTransition.TransAirEnemyControlData(data.airEnemys[i], airEnemys[i]);
            }
        }
        if (walkerArray != null)
        {
            data.walkerDataArray = new WalkerData[walkerArray.Length];
            for (int i = 0; i < walkerArray.Length; ++i)
            {
                data.walkerDataArray[i] = new WalkerData();
                ObstacleGroupTransition.TransWalkerData(data.walkerDataArray[i], walkerArray[i]);
            }
        }
        if (bossArray != null)
        {
            data.bossControlDataArray = new BossControlData[bossArray.Length];
            for (int i = 0; i < bossArray.Length; ++i)
            {
                data.bossControlDataArray[i] = new BossControlData();
                ObstacleGroupTransition.TransBossControlData(data.bossControlDataArray[i], bossArray[i]);
            }
        }
        if (storyControl != null)
        {
            data.storyControl = new StoryControlData[storyControl.Length];
            for (int i = 0; i < storyControl.Length; ++i)
            {
                data.storyControl[i] = new StoryControlData();
                ObstacleGroupTransition.TransStoryControlData(data.storyControl[i], storyControl[i]);
            }
        }
        if (tutorialShow != null)
        {
            data.tutorialShow = new TutorialShowData[tutorialShow.Length];
            for (int i = 0; i < tutorialShow.Length; ++i)
            {
                data.tutorialShow[i] = new TutorialShowData();
                ObstacleGroupTransition.TransTutorialShowData(data.tutorialShow[i], tutorialShow[i]);
            }
        }

        // Enemy containers are copied last; their data carries the IDs the enemy data refers to.
        if (enemyContainer != null)
        {
            data.enemyContainer = new EnemyContainerData[enemyContainer.Length];
            for (int i = 0; i < enemyContainer.Length; ++i)
            {
                data.enemyContainer[i] = new EnemyContainerData();
                ObstacleGroupTransition.TransEnemyContainerData(data.enemyContainer[i], enemyContainer[i]);
            }
        }
    }
    #endregion


    #region 反序列化
    /// <summary>
    /// Editor entry point that rebuilds from the attached data component with isPlaying false.
    /// </summary>
    public void TransObstacleGroup()
    {
        DataSerializableProxyBehavior target = this.GetComponent<DataSerializableProxyBehavior>();
        if (target == null) return;
        ObstacleGroupData data = (ObstacleGroupData)target.GetDataSerializable();
        CreateObstacleGroup(data, false);
    }

    /// <summary>
    /// Rebuilds every category from data; a null data array usually yields an empty array, though
    /// the air enemy, walker and boss arrays keep their current value when their data is null.
    /// </summary>
    public void CreateObstacleGroup(ObstacleGroupData data, bool isPlaying)
    {
        if (data == null) return;

        canUseDriver = data.canUseDriver;

        if (data.obstacleInfoList != null)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[data.obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; ++i)
            {
                obstacleInfoList[i] = new ObstacleComponentFieldInfo();
                ObstacleGroupTransition.TransObstacleComponentFiledInfo(obstacleInfoList[i], data.obstacleInfoList[i]);
            }
        }
        else
            obstacleInfoList = new ObstacleComponentFieldInfo[0];

        // Containers are built before pickup groups and enemy containers before enemies, because
        // later steps look parents up by ID.
        if (data.obstacleContainerList != null)
        {
            obstacleContainerList = new ObstacleContainerFieldInfo[data.obstacleContainerList.Length];
            List<ObstacleContainer> tmpList = new List<ObstacleContainer>();
            for (int i = 0; i < obstacleContainerList.Length; ++i)
            {
                ObstacleContainer container = null;
                if (data.obstacleContainerList[i] != null)
                {
                    obstacleContainerList[i] = new ObstacleContainerFieldInfo();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfo(obstacleContainerList[i], data.obstacleContainerList[i]);
                    GameObject go = new GameObject();
                    go.transform.parent = transform;
                    BoxCollider collider = go.AddComponent<BoxCollider>();
                    go.layer = LayerMask.NameToLayer("Obstacle");
                    collider.isTrigger = true;
                    container = go.AddComponent<ObstacleContainer>();
                    // The name uses the position in the list, while the ID comes from the saved
                    // data.
                    container.name = "障碍组容器" + (i + 1);
                    container.containerId = data.obstacleContainerList[i].containerId;
                    container.moveObstacleAttribute = new MoveObstacleAttribute();
                    container.splineObstacleAttribute = new SplineObstacleAttribute();
                    container.Deserialize(obstacleContainerList[i]);
                }
                // A null entry is still added so obstacleContainers stays index-aligned with
                // obstacleContainerList.
                tmpList.Add(container);
            }
            obstacleContainers = tmpList.ToArray();
        }
        else
            obstacleContainerList = new ObstacleContainerFieldInfo[0];

        if (data.propSpawnInfos != null)
        {
            propSpawnInfos = new PropSpawnInfo[data.propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; ++i)
            {
                propSpawnInfos[i] = new PropSpawnInfo();
                ObstacleGroupTransition.TransPropSpawnInfo(propSpawnInfos[i], data.propSpawnInfos[i]);
            }
        }
        else
            propSpawnInfos = new PropSpawnInfo[0];

        if (data.buffPropInfos != null)
        {
            buffPropInfos = new BuffPropInfo[data.buffPropInfos.Length];
            for (int i = 0; i < buffPropInfos.Length; ++i)
            {
                buffPropInfos[i] = new BuffPropInfo();
                ObstacleGroupTransition.TransBuffPropInfo(buffPropInfos[i], data.buffPropInfos[i]);
            }
        }
        else
            buffPropInfos = new BuffPropInfo[0];

        if (data.pickupGroups != null)
        {
            pickupGroups = new PickupSpawnGroup[data.pickupGroups.Length];
            for (int i = 0; i < pickupGroups.Length; ++i)
            {
                // Pickup groups are parented with isPlaying false, so they go under the container
                // itself even at run time.
                GameObject go = new GameObject(data.pickupGroups[i].name);
                Transform containerTrans = GetObstacleContainerTrans(data.pickupGroups[i].containerId, false);
                go.transform.parent = containerTrans == null ? transform : containerTrans;
                pickupGroups[i] = go.AddComponent<PickupSpawnGroup>();
                ObstacleGroupTransition.TransPickupGroup(pickupGroups[i], data.pickupGroups[i], isPlaying);
            }
        }
        else
            pickupGroups = new PickupSpawnGroup[0];

        if (data.cameraParameterRecord != null)
        {
            cameraParmRecord = new CameraParameterRecorder[data.cameraParameterRecord.Length];
            for (int i = 0; i < cameraParmRecord.Length; ++i)
            {
                GameObject go = new GameObject(data.cameraParameterRecord[i].name);
                cameraParmRecord[i] = go.AddComponent<CameraParameterRecorder>();
                SphereCollider collider = go.AddComponent<SphereCollider>();
                collider.center = data.cameraParameterRecord[i].colliderCenter;
                collider.radius = data.cameraParameterRecord[i].colliderRadius;
                collider.isTrigger = true;
                ObstacleGroupTransition.TransCameraParamRecord(cameraParmRecord[i], data.cameraParameterRecord[i]);
                //在运行状态下只有“适用于所有障碍方案”的属性才不被挂在障碍组下面，因为要保持到触发器运行结束
                if (isPlaying && cameraParmRecord[i].type == CameraParameterRecorder.CameraRecorderType.适用于所有障碍方案)
                {
                    // Parenting to the group's parent means the recorder is not under this group
                    // and so does not go away with it.
                    go.transform.parent = transform.parent;
                }
                else
                {
                    go.transform.parent = transform;
                }
                // Local transform is applied after the parent is chosen, so it is relative to
                // either the group or its parent.
                go.transform.localPosition = data.cameraParameterRecord[i].localPosition;
                go.transform.localRotation = data.cameraParameterRecord[i].localRotation;
                go.transform.localScale = data.cameraParameterRecord[i].localScale;
            }
        }
        else
            cameraParmRecord = new CameraParameterRecorder[0];

        if (data.multiTriggerData != null)
        {
            multiFuncTriggers = new MultiFuncTrigger[data.multiTriggerData.Length];
            for (int i = 0; i < multiFuncTriggers.Length; ++i)
            {
                GameObject go = new GameObject(data.multiTriggerData[i].name);
                go.transform.parent = transform;
                multiFuncTriggers[i] = go.AddComponent<MultiFuncTrigger>();
                SphereCollider collider = go.AddComponent<SphereCollider>();
                collider.center = data.multiTriggerData[i].colliderCenter;
                collider.radius = data.multiTriggerData[i].colliderRadius;
                collider.isTrigger = true;
                ObstacleGroupTransition.TransMultiFuncTrigger(multiFuncTriggers[i], data.multiTriggerData[i]);
            }
        }
        else
            multiFuncTriggers = new MultiFuncTrigger[0];

        // Enemy containers must exist before the enemy loops, since GetEnemyContainer searches
        // this array.
        if (data.enemyContainer != null)
        {
            enemyContainer = new EnemyContainer[data.enemyContainer.Length];
            for (int i = 0; i < enemyContainer.Length; ++i)
            {
                GameObject go = new GameObject("怪物组容器");
                go.transform.parent = transform;
                enemyContainer[i] = go.AddComponent<EnemyContainer>();
                ObstacleGroupTransition.TransEnemyContainer(enemyContainer[i], data.enemyContainer[i]);
            }
        }
        else
            enemyContainer = new EnemyContainer[0];


        //序列化时是以父节点为基准，反序列化后不能使用相对坐标
        EnemyContainer tmpContainer;
        if (data.enemys != null)
        {
            enemys = new EnemyControl[data.enemys.Length];
            for (int i = 0; i < enemys.Length; ++i)
            {
                GameObject go = new GameObject("怪物");
                // Each enemy is placed under the container whose ID matches its saved containerID,
                // or under the group when none matches.
                tmpContainer = GetEnemyContainer(data.enemys[i].containerID);
                go.transform.parent = tmpContainer == null ? transform : tmpContainer.transform;
                EnemyControl com = go.AddComponent<EnemyControl>();
                ObstacleGroupTransition.TransEnemyControl(com, data.enemys[i]);
                enemys[i] = com;
            }
        }
        else
            enemys = new EnemyControl[0];

        if (data.airEnemys != null)
        {
            airEnemys = new AirEnemyControl[data.airEnemys.Length];
            for (int i = 0; i < data.airEnemys.Length; ++i)
            {
                GameObject go = new GameObject("飞行怪物");
                tmpContainer = GetEnemyContainer(data.airEnemys[i].containerId);
                go.transform.parent = tmpContainer == null ? transform : tmpContainer.transform;
                AirEnemyControl com = go.AddComponent<AirEnemyControl>();
                ObstacleGroupTransition.TransAirEnemyControl(com, data.airEnemys[i]);
                airEnemys[i] = com;
            }
        }
        if (data.walkerDataArray != null)
        {
            walkerArray = new WalkerControl[data.walkerDataArray.Length];
            for (int i = 0; i < data.walkerDataArray.Length; ++i)
            {
                GameObject go = new GameObject("Walker");
                tmpContainer = GetEnemyContainer(data.walkerDataArray[i].containerId);
                go.transform.parent = tmpContainer == null ? transform : tmpContainer.transform;
                WalkerControl com = go.AddComponent<WalkerControl>();
                ObstacleGroupTransition.TransWalker(com, data.walkerDataArray[i]);
                walkerArray[i] = com;
            }
        }
        if (data.bossControlDataArray != null)
        {
            bossArray = new BossControl[data.bossControlDataArray.Length];
            for (int i = 0; i < data.bossControlDataArray.Length; ++i)
            {
                GameObject go = new GameObject("Boss");
                tmpContainer = GetEnemyContainer(data.bossControlDataArray[i].containerId);
                go.transform.parent = tmpContainer == null ? transform : tmpContainer.transform;
                BossControl com = go.AddComponent<BossControl>();
                ObstacleGroupTransition.TransBossControl(com, data.bossControlDataArray[i]);
                bossArray[i] = com;
            }
        }
        if (data.storyControl != null)
        {
            storyControl = new StoryControl[data.storyControl.Length];
            for (int i = 0; i < storyControl.Length; ++i)
            {
                // Story objects are rebuilt on the Obstacle layer, matching CreateStoryControl.
                GameObject go = new GameObject("剧情");
                go.transform.parent = transform;
                go.layer = LayerMask.NameToLayer("Obstacle");
                storyControl[i] = go.AddComponent<StoryControl>();
                ObstacleGroupTransition.TransStoryControl(storyControl[i], data.storyControl[i]);
            }
        }
        else
            storyControl = new StoryControl[0];

        if (data.tutorialShow != null)
        {
            tutorialShow = new TutorialShow[data.tutorialShow.Length];
            for (int i = 0; i < tutorialShow.Length; ++i)
            {
                GameObject go = new GameObject("新手教学");
                go.transform.parent = transform;
                // Tutorial objects go on the Item layer, matching CreateTutorialShow.
                go.layer = LayerMask.NameToLayer("Item");
                tutorialShow[i] = go.AddComponent<TutorialShow>();
                ObstacleGroupTransition.TransTutorialShow(tutorialShow[i], data.tutorialShow[i]);
            }
        }
        else
            tutorialShow = new TutorialShow[0];
    }
    #endregion

    /// <summary>
    /// 获取指定的怪物组容器
    /// </summary>
    /// <param name="containerId">容器ID</param>
    /// <returns></returns>
    private EnemyContainer GetEnemyContainer(int containerId)
    {
        // Linear search returning the first container with the ID; it needs enemyContainer to be
        // non-null, which CreateObstacleGroup sets before any enemy loop.
        for (int i = 0; i < enemyContainer.Length; ++i)
        {
            if (enemyContainer[i].containerID == containerId)
            {
                return enemyContainer[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 初始化怪物
    /// </summary>
    /// <param name="arr"></param>
    private void InitEnemy(BaseEnemyControl[] arr)
    {
        // A null array is skipped, but each element is used without a null check.
        if (arr != null)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                arr[i].Init();
            }
        }
    }

    /// <summary>
    /// Sets containerId on every T under obj, including inactive ones, so all enemy types can share
    /// this one routine.
    /// </summary>
    private void ResetEnemyContainerId<T>(GameObject obj, int containerId) where T : BaseEnemyControl
    {
        T[] arr = obj.GetComponentsInChildren<T>(true);
        if (null == arr) return;
        for (int i = 0; i < arr.Length; ++i)
        {
            arr[i].containerId = containerId;
        }
    }

    private void DrawEnemy(BaseEnemyControl[] arr)
    {
        // Draws a green unit cube for each non-null enemy, lifted half a unit along its up axis.
        if (arr != null && arr.Length > 0)
        {
            for (int i = 0; i < arr.Length; ++i)
            {
                if (arr[i] != null)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawCube(arr[i].transform.position + arr[i].transform.up * 0.5f, Vector3.one);
                }
            }
        }
    }
}
