/*
 * Keeps a static reference so CheckItem can compare an obstacle's ID with the ObstacleComponent on
 * that instance, and copies this object's animation trigger, default and per-index animation data
 * onto listed targets.
 */
using UnityEngine;

//障碍物动画测试组件
public class ObstacleComponentTestTool : MonoBehaviour
{
    public static ObstacleComponentTestTool instace;
    [HowinInspectorBoxStart(true)]
    [HowinInspectorButton("复制到", "CopyToFunc")]
    public bool copyToBlnS;
    public ObstacleComponent[] copyToList;
    [HowinInspectorBoxEnd]
    public bool copyToBlnE;
    private void Awake()
    {
        // Each Awake overwrites the shared reference, so the last instance to wake is the one that
        // CheckItem and GetTarget read.
        instace = this;
    }

    public static bool CheckItem(ObstacleComponent itemVal)
    {
        if (instace == null)
            return false;
        var target = instace.GetComponent<ObstacleComponent>();
        if (target == null)
            return false;
        // Matching uses obstacleID alone.
        if (target.obstacleID != itemVal.obstacleID)
            return false;
        return true;
    }

    public ObstacleComponent GetTarget()
    {
        return instace.GetComponent<ObstacleComponent>();
    }

    private void CopyToFunc()
    {
        var curItem = GetComponent<ObstacleComponent>();
        for(int i=0;i< copyToList.Length;i++)
        {
            if (copyToList[i] != null)
            {
                copyToList[i].multiAnimTriggerData.SetData(curItem.multiAnimTriggerData);
                copyToList[i].multiAnimDef.SetData(curItem.multiAnimDef);
                ObstacleMultiAnimData[] curList = copyToList[i].multiAnimList;
                for (int j = 0; j < curList.Length; j++)
                {
                    // Entries are copied by index up to the shorter list; a target with 5 entries
                    // and a source with 3 keeps entries 3 and 4 unchanged.
                    if (curItem.multiAnimList.Length > j)
                    {
                        curList[j].SetData(curItem.multiAnimList[j]);
                    }
                }
            }
        }
    }
}
