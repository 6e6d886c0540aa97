/*
 * Tracks the player's stamina, held as the ItemID.Physical item, regaining one point per elapsed
 * interval up to a limit, or keeping it full while a permanent pass is owned. Each read first
 * calls changeThePhysicalMessage, which credits points for the seconds since Last_Change_Time and
 * moves that timestamp to now. The lazily created singleton loads its timer and permanent flag in
 * Read, and Save persists them through PlayerUtils.
 */
using System;
using UnityEngine;

/// <summary>
///  体力系统 
/// </summary>
public class PhysicalSystem
{
    // save 键值
    private const string Save_Remain = "Physical_RemainTime";
    private const string Save_LastChange = "Physical_LastChangeTime";

    private const string Permanent_Physical = "Physucal_isPermanent";

    /// <summary>
    /// Seconds per recovered point; the limit is 100 because getPhysicalLimitUpdate adds 0.
    /// </summary>
    private const int Recover_Interval = 300;
    private const int Physical_Limit = 100;
    private Item physicalPoint;
    /// <summary>
    /// Seconds still needed before the next point.
    /// </summary>
    private int remainTime;

    private bool isPermanentPhysical = false;

    private DateTime Last_Change_Time;

    private static PhysicalSystem _instance;

    private PhysicalSystem() 
    { 
    }

    /// <summary>
    /// 使用体力值
    /// </summary>
    public bool buyPhysicalByPoint(int value)
    {
        if (isPermanent())
        {
            return false;
        }

        // The return is true once addPhysicalNumber has added the points, even above the limit.
        addPhysicalNumber(value);

        return true;
    }

    /// <summary>
    /// 返回体力值
    /// </summary>
    /// <returns></returns>
    public int getPhysicalPoint()
    {
        changeThePhysicalMessage();
        return physicalPoint.Count;
    }

    /// <summary>
    /// 返回体力恢复剩余时间
    /// </summary>
    /// <returns></returns>
    public int getPhysicalRecoverRemainTime()
    {
        changeThePhysicalMessage();
        return remainTime;
    }

    /// <summary>
    /// 返回自动恢复体力的上限
    /// </summary>
    /// <returns></returns>
    public int getPhysicalLimit()
    {
        return Physical_Limit + getPhysicalLimitUpdate();
    }

    /// <summary>
    /// 是否已经拥有永久体力
    /// </summary>
    /// <returns></returns>
    public bool isPermanent()
    {
        // Owning any HorizonPhysical item counts as permanent, even when the stored flag is false.
        Item permenentItem = ItemManager.instance.GetItem(ItemID.HorizonPhysical);
        if ( permenentItem.Count > 0)
        {
            return true;
        }

        return isPermanentPhysical;
    }

    /// <summary>
    /// 购买永久体力
    /// </summary>
    /// <returns></returns>
    public bool buyPermanent()
    {
        // 已经购买过了
        if (isPermanent())
            return false;
        // Sets the flag, fills stamina and resets the timer, then saves so the pass survives a
        // restart.
        isPermanentPhysical = true;
        physicalFull();
        Save();
        return true;
    }

    /// <summary>
    /// 增加体力值 不能使用
    /// </summary>
    /// <param name="value"></param>
    private void addPhysicalNumber(int value)
    {
        // Settles elapsed recovery first, so time before the addition is credited at the old
        // count.
        changeThePhysicalMessage();
        ItemManager.instance.AddItem(ItemID.Physical, value);
    }

    /// <summary>
    /// 修改各项体力值
    /// </summary>
    private void changeThePhysicalMessage() 
    {
        if (isPermanent())
        {
            // With a permanent pass, each read adds the gap between the limit and the current
            // count.
            ItemManager.instance.AddItem(ItemID.Physical, getPhysicalLimit() - physicalPoint.Count);
        }
        else
        {
            DateTime now = ModelLevelUtil.GetNowTime();
            int delta = (int)(now - Last_Change_Time).TotalSeconds;

            // 不需要更新
            if (physicalPoint.Count >= getPhysicalLimit())
            {
                // At or above the limit the timer restarts at a full interval, so time spent
                // capped builds no credit.
                remainTime = Recover_Interval;
                Last_Change_Time = now;
                return;
            }

            // A negative delta, as when the clock moves back, credits nothing but still moves
            // Last_Change_Time to now.
            if (delta >= 0)
            {
                if (delta >= remainTime)
                {
                    delta -= remainTime;

                    // Trace: remainTime 120 s and delta 750 s leave 630 s after the first point,
                    // adding 630/300 + 1 = 3 points and setting remainTime to 300 - 30 = 270.
                    ItemManager.instance.AddItem(ItemID.Physical, delta / Recover_Interval + 1);
                    remainTime = Recover_Interval - delta % Recover_Interval;

                    // Any overshoot is trimmed by adding the negative gap, and the timer restarts.
                    if (physicalPoint.Count >= getPhysicalLimit())
                    {
                        ItemManager.instance.AddItem(ItemID.Physical, getPhysicalLimit() - physicalPoint.Count);
                        remainTime = Recover_Interval;
                    }
                }
                else
                {
                    remainTime -= delta;
                }
            }

            Last_Change_Time = now;
        }
    }

    /// <summary>
    /// 将体力值补至上限
    /// </summary>
    private void physicalFull()
    {
        ItemManager.instance.AddItem(ItemID.Physical, getPhysicalLimit() - physicalPoint.Count);
        remainTime = Recover_Interval;
        Last_Change_Time = ModelLevelUtil.GetNowTime();
    }

    /// <summary>
    /// 存储体力相关的信息
    /// </summary>
    public void Save()
    {
        PlayerUtils.Save(Save_Remain, remainTime);
        PlayerUtils.Save(Save_LastChange, Last_Change_Time.Ticks.ToString());
        PlayerUtils.Save(Permanent_Physical, isPermanent() ? 1 : 0);
    }

    /// <summary>
    /// 读取存储的数据
    /// </summary>
    private void Read()
    {
        physicalPoint = ItemManager.instance.GetItem(ItemID.Physical);

        // A stored permanent flag or an owned HorizonPhysical item ends loading early; the timer
        // fields stay at their defaults because the permanent branch of changeThePhysicalMessage
        // does not read them.
        if (PlayerUtils.HasKey(Permanent_Physical))
        {
            Item itema = ItemManager.instance.GetItem(ItemID.HorizonPhysical);
            int permanent = PlayerUtils.GetInt(Permanent_Physical);
            if (permanent == 1 || itema.Count > 0)
            {
                isPermanentPhysical = true;
                return;
            }
            isPermanentPhysical = false;
        }
        else
            isPermanentPhysical = false;

        if (PlayerUtils.HasKey(Save_LastChange))
        {
            remainTime = PlayerUtils.GetInt(Save_Remain);
            string lastStr = PlayerUtils.GetString(Save_LastChange);
            Last_Change_Time = new DateTime(long.Parse(lastStr));
        }
        // 未有 存盘数据则认为是初始化情况
        else
        {
            // Without saved timing this is a first run, so stamina is filled and saved.
            physicalFull();
            Save();
        }
        // Credits recovery for time that passed while the game was closed.
        changeThePhysicalMessage();
    }

    /// <summary>
    /// 得到上限的修正值
    /// </summary>
    /// <returns></returns>
    private int getPhysicalLimitUpdate()
    {
        return 0;
    }

    public static PhysicalSystem instance
    {
        get
        {
            if (_instance == null)
            {
                // Read runs once, on the first access; it sets physicalPoint at its start because
                // physicalFull and changeThePhysicalMessage read it.
                _instance = new PhysicalSystem();
                _instance.Read();
            }
            return _instance;
        }
    }
}
