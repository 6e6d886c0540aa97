/*
 * Groups child enemy spawners so they are created together. When the player comes within
 * activeDistance of a child that is not yet flagged, FixedUpdate asks EnemyManager for room and,
 * if granted, CreateALL spawns every remaining child with that one as the reference. OnEnable
 * collects the children, reads the attack steps and links obstacle containers under the same
 * parent whose IDs are listed, disabling their colliders until ActiveObstacleGroup turns them on.
 * Reset clears the flags so the group can fire again.
 */
using System.Collections.Generic;
using UnityEngine;
using ZPStudio;

public class EnemyContainer : MonoBehaviour {
    [UniName("容器ID", false, enable = false)]
    public int containerID;

    [UniName("激活距离")]
    public float activeDistance;

    [UniName("僵持时间")]
    public float keepDuration;
    [UniName("僵持距离")]
    public float keepDistance;
    [UniName("僵持速度")]
    public float keepSpeed;

    [UniName("激活障碍物容器ID")]
    public string relativeObstacleGroupId;

    [UniName("攻击间隔", false)]
    public string attackStepData;

    [HideInInspector]
    public List<float> attackStepList;
    [HideInInspector]
    public float attackMaxDelay = 0;

    bool isCreated;
    public bool IsCreated {
        get {
            return isCreated;
        }
    }

    [HideInInspector]
    /// <summary>
    /// 是否为定点障碍物容器
    /// </summary>
    public bool IsInFixedPointComtainer = false;

    Transform Trans;
    List<BaseEnemyControl> mEnemyList;
    List<ObstacleContainer> relativeGroupList = new List<ObstacleContainer> ();
    void OnEnable() {
        isCreated = false;
        Trans = transform;
        // Passing true includes inactive children.
        mEnemyList = new List<BaseEnemyControl>(gameObject.GetComponentsInChildren<BaseEnemyControl>(true));
        // Values in attackStepData are separated by '|'.
        attackStepList = Utils.ParseStringToFloatList(attackStepData, '|');
        for (int i = 0; mEnemyList != null && i < mEnemyList.Count; ++i) {
            var tempSkyEnemy = mEnemyList[i] as AirEnemyControl;
            if (tempSkyEnemy != null && tempSkyEnemy.attConfig.attackCount > 0) {
                // attackMaxDelay is not reset here, so it keeps the largest attackDelay seen among
                // air enemies that attack, across repeated enables too.
                attackMaxDelay = Mathf.Max(attackMaxDelay, tempSkyEnemy.attConfig.attackDelay);
            }
        }
        List<int> relativeGrp = Utils.ParseStringToIntList(relativeObstacleGroupId, '|');
        ObstacleContainer[] a = gameObject.transform.parent.GetComponentsInChildren<ObstacleContainer>();
        for (int i = 0; a != null && i < a.Length; ++i) {
            for (int j = 0; relativeGrp != null && j < relativeGrp.Count; ++j) {
                if (relativeGrp[j] == a[i].containerId) {
                    relativeGroupList.Add(a[i]);
                    // The linked group stays without a collider until ActiveObstacleGroup enables
                    // it.
                    a[i].gameObject.GetComponent<Collider>().enabled = false;
                }
            }
        }

    }

    void FixedUpdate() {
        if (isCreated || IsInFixedPointComtainer || null == mEnemyList || 0 == mEnemyList.Count)
            return;
        for (int i = 0; null != mEnemyList && i < mEnemyList.Count; ++i) {
            var enemy = mEnemyList[i];
            if (enemy.IsCreated || Vector3.Distance(enemy.Trans.position, PlayerControl.Instance.trans.position) > activeDistance) {
                continue;
            } else {
                // Flagged before the boss and capacity checks, so an enemy reached while a boss is
                // present or while EnemyManager refuses is never spawned later; CreateALL skips
                // flagged enemies other than firstEnemy.
                enemy.IsCreated = true;
                if (null != BossDataManager.Instance && BossDataManager.Instance.IsBossAppear)
                    continue;
                if (EnemyManager.Instance.CanCreateContainerEnemy()) {
                    CreateALL(enemy);
                    // Only one CreateALL call per pass; after it, isCreated blocks further passes.
                    break;
                }
            }
        }
    }

    //初始化自己
    public void Reset() {
        isCreated = false;
        for (int i = 0; null != mEnemyList && i < mEnemyList.Count; ++i) {
            mEnemyList[i].IsCreated = false;
        }
    }

    public void CreateALL(BaseEnemyControl firstEnemy) {
        if (isCreated)
            return;
        isCreated = true;
        //第一个创建的敌人
        //防止firstEnemy 是飞机等无轨道敌人
        EnemyControl firstEnemyControl = firstEnemy as EnemyControl;
        int count = 0;
        for (int i = 0; null != mEnemyList && i < mEnemyList.Count; ++i) {
            var enemyControl = mEnemyList[i];
            if (!enemyControl.IsCreated || enemyControl == firstEnemy) {
                count += 1;
                // If firstEnemy is not an EnemyControl, the first EnemyControl created becomes the
                // reference for spacing group members.
                if (null == firstEnemyControl) {
                    firstEnemyControl = enemyControl as EnemyControl;
                }
                enemyControl.IsCreated = true;
                enemyControl.CreateEnemy(this, firstEnemyControl);
            }
        }
        // Logs the container ID, the sibling count, how many were created and the group size.
        ZPStudio.Logger.Error("{0} / {1}, count = {2}, max = {3}", containerID, transform.parent.childCount, count, mEnemyList.Count);
    }
    public void ActiveObstacleGroup() {
        for (int i = 0; i < relativeGroupList.Count; ++i) {
            relativeGroupList[i].Enabled = true;
        }
    }
}
