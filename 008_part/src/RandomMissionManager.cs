/*
 * Tracks one distance mission at a time through the static instance, which Awake sets and keeps
 * across scene loads. Initialize or GetRandomMission picks a mission type and a target equal to
 * the stored Distance value plus an offset. UpdateDistance receives the current distance; once it
 * reaches the target, the mission completes, and the Xiaobai mission also grants its item and a
 * pet. CompleteMission resets the type to None so a new mission can be drawn.
 */
using UnityEngine;

public class RandomMissionManager : MonoBehaviour
{
    public static RandomMissionManager instance;
    public RandomMissionType curMissionType = RandomMissionType.None;

    public int targetDistance;
    public int xiaobaiDistance = 3000;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void UpdateDistance(float distance)
    {
        if (curMissionType == RandomMissionType.Xiaobai)
        {
            if (distance >= targetDistance)
            {
                ItemManager.instance.AddItem(ItemID.Xiaobai, 1);
                LTUIInterface.instance.mInf.addPet();
                UIManager.instance.showAlertTip("获得小白");
                CompleteMission();
            }
        }
        else if (curMissionType != RandomMissionType.None)
        {
            if (distance >= targetDistance)
            {
                CompleteMission();
            }
        }
    }

    public void Initialize()
    {
        if (!IsCompletedXiaobai())
        {
            curMissionType = RandomMissionType.Xiaobai;
            // For example, a stored distance of 1200 plus 3000 gives a target of 4200.
            targetDistance = (int)GameDataManager.getValf(G_DataType.Distance) + xiaobaiDistance;
        }
        else
        {
            curMissionType = RandomMissionType.None;
        }
    }

    public void GetRandomMission()
    {
        // Only a None or PlayerRank mission is replaced; any other active mission is kept.
        if (curMissionType == RandomMissionType.None || curMissionType == RandomMissionType.PlayerRank)
        {
            if (!IsCompletedXiaobai())
            {
                curMissionType = RandomMissionType.Xiaobai;
                targetDistance = (int)GameDataManager.getValf(G_DataType.Distance) + xiaobaiDistance;
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so this yields enum values 2
                // through 5, and the offset below is 200 to 499.
                curMissionType = (RandomMissionType)Random.Range(2, 6);
                targetDistance = (int)GameDataManager.getValf(G_DataType.Distance) + Random.Range(200, 500);
            }
        }
    }
    public void CompleteMission()
    {
        curMissionType = RandomMissionType.None;
    }

    public bool IsCompletedXiaobai()
    {
        // Xiaobai counts as done once at least one of the item is held.
        return ItemManager.instance.GetItem(ItemID.Xiaobai).Count > 0;
    }
}
