/*
 * Keeps one lazily created registry of live enemies, plus a sublist of those whose IsInGroup flag
 * is set. Enemies are added and removed through paired calls so both lists stay in step, and an
 * empty group list lets the next container wave start. KillAll and DestoryAll walk the full list
 * from the end, so indices still to be visited stay valid if entries are removed during the walk.
 * GetNearsetEnemy scans every enemy and keeps the closest one that passes a filter and lies in
 * front of a source transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 怪物管理类
/// </summary>
public class EnemyManager
{
    /// <summary>
    /// Created on the first read of Instance and reused after that.
    /// </summary>
    private static EnemyManager mInstance;
    private List<EnemyBase> totalList = new List<EnemyBase>();
    /// <summary>
    /// Holds only the enemies whose IsInGroup was true when they were added, and each of them is
    /// also in totalList.
    /// </summary>
    private List<EnemyBase> containerList = new List<EnemyBase>();

    public static EnemyManager Instance
    {
        get
        {
            if (null == mInstance)
            {
                mInstance = new EnemyManager();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// Returns the live list itself, so any change a caller makes to it changes the manager's
    /// state.
    /// </summary>
    public List<EnemyBase> TotalList
    {
        get { return totalList; }
    }

    public void AddEnemy(EnemyBase enemy)
    {
        // RemoveEnemy checks the same flag, so IsInGroup must keep the same value between add and
        // remove for both lists to stay in step.
        if (enemy.IsInGroup)
        {
            containerList.Add(enemy);
        }
        totalList.Add(enemy);
    }

    public void RemoveAll()
    {
        containerList.Clear();
        totalList.Clear();
    }

    public void KillAll()
    {
        // Going backwards means a removal during the loop only shifts entries that have already
        // been visited.
        for (int i = totalList.Count - 1; i >= 0; --i)
        {
            // Enemies already dead are skipped so that a kill is not counted twice.
            // A kill that meets the level's goal takes the enemies off the list.
            if (i >= totalList.Count || totalList[i].CheckDead()) continue;
            EnemyBase enemy = totalList[i];
            LevelModelManager.Instance.KillEnemy(enemy);
            enemy.DestorySelf();
        }
    }

    public void DestoryAll()
    {
        for (int i = totalList.Count - 1; i >= 0; --i)
        {
            // Unlike KillAll, this reports nothing to LevelModelManager, so these enemies are not
            // counted as kills.
            if (totalList[i].CheckDead()) continue;
            totalList[i].DestorySelf();
        }
    }

    public void RemoveEnemy(EnemyBase enemy)
    {
        if (enemy.IsInGroup)
        {
            containerList.Remove(enemy);
        }
        totalList.Remove(enemy);
    }

    public bool CanCreateContainerEnemy()
    {
        // True only when no grouped enemy remains; FixedPointContainer polls this before it spawns
        // its next container.
        return 0 == containerList.Count;
    }

    public void SetEscapeState()
    {
        for (int i = 0; i < containerList.Count; i++)
        {
            containerList[i].SetEscapeState();
        }
    }

    /// <summary>
    /// 获取距离最近的Enemy
    /// </summary>
    /// <param name="srcTran">源坐标对象</param>
    /// <param name="condition">筛选条件</param>
    /// <returns></returns>
    public EnemyBase GetNearsetEnemy(Transform srcTran, Predicate<EnemyBase> condition)
    {
        // Example: three enemies in front of srcTran at distances 5, 3 and 3 give the first one at
        // 3, because an equal distance does not replace it; the result is null when the list is
        // empty or no enemy passes the checks.
        float mDist = float.MaxValue;
        EnemyBase enemy = null;
        EnemyBase item;
        for (int i = 0; i < totalList.Count; ++i)
        {
            item = totalList[i];
            // A null condition accepts every enemy.
            if (null != condition && !condition(item)) continue;
            Vector3 targetPoint = item.CenterPoint.position;
            // Enemies that are not in front of srcTran, as seen from srcTran's own view, are never
            // picked, however close they are.
            if (false == Utils.IsAInFrontOfB_FromBView(targetPoint, srcTran)) continue;
            float distance = Vector3.Distance(targetPoint, srcTran.position);
            if (mDist <= distance) continue;
            mDist = distance;
            enemy = item;
        }
        return enemy;
    }

    public override string ToString()
    {
        return "ECount = " + totalList.Count;
    }
}
