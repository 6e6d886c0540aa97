/*
 * Runs one of several actions when the object named and tagged "Player" enters this trigger, with
 * the action chosen by the serialized type. The relationData string is split on '|', and what its
 * fields mean depends on that type. A defense-mode trigger resolves its listed container IDs to
 * EnemyContainer components when enabled. It caches them and marks them, then hands the cached
 * list to FixedPointContainer on entry. Rotate triggers turn their fields into a duration and
 * target angles for the player, and endless-end triggers pass two integers to LevelModelManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class MultiFuncTrigger : MonoBehaviour
{
    public enum TriggerType
    {
        None,
        EnterDefenseMode,           // 进入定点防守模式
        StartRotate,                // 开始弧线旋转（只适用于无尽模式）
        EndlessEnd,                 // 无尽模式结束
    }

    
    public TriggerType type;
    public string relationData;
    private List<EnemyContainer> defenseList = new List<EnemyContainer>();   // 该触发器用于定点防守模式时，相关敌人的缓存列表

    /// <summary>
    /// The cache is rebuilt on every enable, so it holds whatever containers are under the parent
    /// at that moment.
    /// </summary>
    private void OnEnable()
    {
        switch (type)
        {
            case TriggerType.EnterDefenseMode:
                Initalize_EnterDefenseMode();
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Both the tag and the exact object name must be "Player"; another collider with only the
        // tag does nothing.
        if (other.CompareTag("Player") && other.gameObject.name == "Player")
        {
            switch (type)
            {
                case TriggerType.EnterDefenseMode:
                    Logic_EnterDefenseMode();
                    break;
                case TriggerType.StartRotate:
                    Logic_StartRotate();
                    break;
                case TriggerType.EndlessEnd:
                    Logic_EndlessEnd();
                    break;
            }
        }
    }

    /// <summary>
    /// 初始化定点防守模式需要的缓存数据
    /// </summary>
    private void Initalize_EnterDefenseMode()
    {
        // 清除之前的内容
        defenseList.Clear();

        // Searches every descendant of the parent, not just direct siblings, using the default
        // overload that skips inactive objects.
        EnemyContainer[] enemyContainers = transform.parent.GetComponentsInChildren<EnemyContainer>();
        List<int> containerIDs = Utils.ParseStringToIntList(relationData, '|');
        // The list follows the order of the IDs in relationData, not hierarchy order: "3|1" caches
        // container 3 before container 1. An ID with no match is skipped, and the break keeps only
        // the first container per ID.
        for (int i = 0; i < containerIDs.Count; i++)
        {
            for (int j = 0; j < enemyContainers.Length; j++)
            {
                EnemyContainer contianer = enemyContainers[j];
                if (contianer.containerID == containerIDs[i])
                {
                    contianer.IsInFixedPointComtainer = true;
                    defenseList.Add(contianer);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 触发器类型为进入定点防守模式时的逻辑
    /// </summary>
    private void Logic_EnterDefenseMode()
    {
        FixedPointContainer.Instance.SetFirstContainer(defenseList);
    }

    /// <summary>
    /// 触发器类型为开始弧线旋转时的的逻辑
    /// </summary>
    private void Logic_StartRotate()
    {
        List<string> info = Utils.ParseStringToStrList(relationData, '|');
        // Needs at least four fields and does nothing once the level target has been reached.
        if (info.Count >= 4 && !LevelModelManager.Instance.isReachedTarget)
        {
            // The first field is a distance divided by player speed. For "20|0|90|0" at speed 10,
            // the player rotates to (0,90,0) over 2 seconds; invariant culture means '.' is the
            // decimal separator.
            float time = float.Parse(info[0], System.Globalization.CultureInfo.InvariantCulture) / PlayerControl.Instance.speed;
            var rotation = Quaternion.Euler(new Vector3(float.Parse(info[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(info[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(info[3], System.Globalization.CultureInfo.InvariantCulture)));
            PlayerControl.Instance.StartFixedRotate(rotation, time);
        }
    }

    /// <summary>
    /// 触发器类型为无尽模式中的一个阶段的终点时的逻辑
    /// </summary>
    private void Logic_EndlessEnd()
    {
        List<string> info = Utils.ParseStringToStrList(relationData, '|');
        // Unlike the rotate case, there is no count check here, so fewer than two integer fields
        // throws.
        LevelModelManager.Instance.SetAirEnemyProperty(int.Parse(info[0]), int.Parse(info[1]));
    }

}
