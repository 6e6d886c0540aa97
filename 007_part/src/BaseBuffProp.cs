/*
 * A prop with a BoxCollider that can be hidden as triggered and shows itself again after
 * autoCreateTime seconds. OnEnable resets the timer, shows the prop, and rolls isRandomRate
 * against rewardRate. While isTriggerd is set, Update accumulates time and then reactivates the
 * plain model, not the reward item. Serialize and DeSerialize copy the transform, collider size
 * and settings to and from a BuffPropInfo.
 */
using UnityEngine;
using System;

[Serializable]
public class BaseBuffProp:MonoBehaviour
{

    public BuffPropType type;//道具类型
    public int spawnID=0;//编辑场景时的唯一ID
    public Transform needhideModel;//当该道具隐藏时，需要隐藏的模型
    public Transform rewardItem;//奖励类道具
    public bool isReward=false;//是否随机出奖励道具

    public float buffKeepDuration=3;//持续时间	
    public float showRate = 100;//出现概率
    public bool isShow=true;//是否显示
    public float autoCreateTime=2;//道具触发后，再次生成的时间

    [HideInInspector]
    public bool isRandomRate = false;//奖励类道具出现概率
    [HideInInspector]
    public string money;//奖励值

    private bool isTriggerd=false;//是否被触发
    public int rewardRate = 70;//奖励道具出现概率
    float curReCreateTime=0;

    #region FSM
    private void OnEnable()
    {
        curReCreateTime = 0;
        activeThis(true,true);
        // Integer Range excludes 100, so it rolls 0 to 99 on each enable; with rewardRate 70,
        // rolls 0 to 69 set the flag, a 70% chance.
        isRandomRate= UnityEngine.Random.Range(0, 100) <rewardRate;
    }
    void activeThis(bool isActive,bool isRewardItem)
    {
        this.isTriggerd = !isActive;
        GetComponent<BoxCollider>().enabled = isActive;
        if(rewardItem!=null)
        {
            // When a reward item exists, deactivating hides both models, and activating shows
            // exactly one of them, chosen by isRewardItem.
            if(!isActive)
            {
                needhideModel.gameObject.SetActive(false);
                rewardItem.gameObject.SetActive(false);
            }
            else
            {
                needhideModel.gameObject.SetActive(!isRewardItem);
                rewardItem.gameObject.SetActive(isRewardItem);
            }
        }
        else
        {
            // Without a reward item, only the plain model follows isActive.
            if (needhideModel != null)
                needhideModel.gameObject.SetActive(isActive);
        }
    }
    #endregion

    void Update()
    {
        if (isTriggerd == true)
        {
            curReCreateTime += Time.deltaTime;
            // For example, with autoCreateTime 2 at 60 frames per second, about 120 frames pass
            // before reactivation.
            if (curReCreateTime >= autoCreateTime)
            {
                curReCreateTime = 0;
                // Reactivation clears isReward and passes false, so the plain model shows instead
                // of the reward item.
                isReward = false;
                activeThis(true,false);
            }
        }
    }

    #region 逻辑
   /// <summary>
   /// 获取序列化信息
   /// </summary>
   /// <returns></returns>
    public BuffPropInfo Serialize()
    {
        // Money, reward settings and timers are not copied into the info.
        BuffPropInfo info = new BuffPropInfo()
        {
            localPosition = this.transform.localPosition,
            localRotation = this.transform.localRotation,
            localScale = this.transform.localScale,
            spawnID = this.spawnID,
            type = this.type,
            colliderSize = this.GetComponent<BoxCollider>().size,
            buffKeepDuration= buffKeepDuration,
            showRate = showRate,
            isShow = isShow
        };
        return info;
    }

    /// <summary>
    /// 读取场景序列化信息
    /// </summary>
    /// <param name="info"></param>
    public void DeSerialize(BuffPropInfo info)
    {
        Transform t = this.transform;
        t.localPosition = info.localPosition;
        t.localRotation = info.localRotation;
        t.localScale = info.localScale;
        GetComponent<BoxCollider>().size = info.colliderSize;
        buffKeepDuration = info.buffKeepDuration;
        showRate = info.showRate;
        isShow = info.isShow;
        type = info.type;
        spawnID = info.spawnID;
        // This clears the flag so no reactivation timer runs, but the collider and models keep
        // their current state.
        isTriggerd = false;
    }
    #endregion
}
