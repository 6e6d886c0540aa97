/*
 * Static store of game values, one G_Data slot per G_DataType index, created by Initialize and
 * accessed through typed getters and setters. Each setter writes the slot and then, if an event is
 * registered for that type, dispatches that pre-built event through GameEventDispatcher with a
 * null sender. Int writes, float writes and addVal also keep derived maxima: Constant_Start
 * follows the highest D_Reset_At_Game_Start_Begine value and Score_Highest the highest Score_Game.
 * Initialize must run before any getter or setter, because all of them index mData. ResetInGame
 * clears the per-game slots and announces a new game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager
{
    private const string FileName = "g_gamedata";
    /// <summary>
    /// Null until Initialize. loadConfig fixes its array length at 0x97, so every G_DataType used
    /// as an index must stay below that.
    /// </summary>
    private static G_DataInfo mData;
    /// <summary>
    /// Accumulated item costs keyed by item id, filled by addCostItem and emptied by ResetInGame.
    /// </summary>
    private static Dictionary<int, Item> costItems = new Dictionary<int, Item>();
    private static long eventFlags = 0L;
    /// <summary>
    /// Maps a data type to the single event object dispatched whenever that slot changes; the same
    /// instance is sent every time.
    /// </summary>
    private static Dictionary<G_DataType, GameEvent> events = new Dictionary<G_DataType, GameEvent>();
    private static G_CollectionCoinEvent mCollectionCoinEvt = new G_CollectionCoinEvent();
    private static G_ConsumeEvent mConsumeEVT = new G_ConsumeEvent(0);
    private static G_GameStatusEvent mGameStatusEvt = new G_GameStatusEvent();
    private static G_HealthEvent mHealthEvt = new G_HealthEvent();
    private static G_KillNpcEvent mKillNpcEvent = new G_KillNpcEvent();
    private static G_StartGameEvent mStartGameEvent = new G_StartGameEvent(-999);
    private static G_TaskProgressChangeEvent mTaskProgressEvent = new G_TaskProgressChangeEvent();
    private static G_TimeRemainChangeEvent mTimeRemainChangeEvent = new G_TimeRemainChangeEvent();

    /// <summary>
    /// On the first use of an id, clones the item with count 0, then adds nums to the stored clone.
    /// Example: calls with 3 and then 2 leave Count at 5.
    /// </summary>
    public static void addCostItem(ItemID id, int nums)
    {
        Item item;
        if (!costItems.ContainsKey((int) id))
        {
            item = ItemManager.instance.CloneItem((int) id, 0);
            costItems.Add((int) id, item);
        }
        item = costItems[(int) id];
        item.Count += nums;
    }

    /// <summary>
    /// Adds to the slot, fires its event, then applies the same maxima rules as setVal. Unlike
    /// setVal(int), it does not save Game_Level through PlayerUtils.
    /// </summary>
    public static void addVal(G_DataType type, int val)
    {
        mData.data[(int) type].addVal(val);
        if (hasEvent(type))
        {
            GameEventDispatcher.dispatcherEvent(null, events[type]);
        }
        switch (type)
        {
            // Raising Constant_Start through setVal recurses once; that inner call matches no
            // case, so the recursion stops there.
            case G_DataType.D_Reset_At_Game_Start_Begine:
            {
                int num = getVali(G_DataType.Constant_Start, false);
                int num2 = getVali(G_DataType.D_Reset_At_Game_Start_Begine, false);
                if (num < num2)
                {
                    setVal(G_DataType.Constant_Start, num2);
                }
                break;
            }
            case G_DataType.Score_Game:
            {
                int num3 = getVali(G_DataType.Score_Highest, false);
                int num4 = getVali(G_DataType.Score_Game, false);
                if (num3 < num4)
                {
                    setVal(G_DataType.Score_Highest, num4);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reads the local date. It returns 1 from day 0x1f of month 10 through day 6 of month 11, 2
    /// from day 0x13 to day 0x1f of month 12, and 0 otherwise.
    /// </summary>
    public static int getActivityId()
    {
        int activityId = 0;
        int month = DateTime.Now.Month;
        int day = DateTime.Now.Day;
        switch (month)
        {
            case 10:
                if (day >= 0x1f)
                {
                    activityId = 1;
                }
                return activityId;

            case 11:
                if (day <= 6)
                {
                    activityId = 1;
                }
                return activityId;

            case 12:
                if ((day >= 0x13) && (day <= 0x1f))
                {
                    activityId = 2;
                }
                return activityId;
        }
        return activityId;
    }

    public static Dictionary<int, Item> getCostItems()
    {
        return costItems;
    }

    public static GameChannel getCurrentChannel()
    {
        return (GameChannel) getVali(G_DataType.GAME_CHANNEL, false);
    }

    /// <summary>
    /// The slot may hold either an index or a full id. Negative values give -1, values of 0x1f or
    /// more pass through, and smaller ones get 0x1f added. Example: 2 gives 33, 40 gives 40.
    /// </summary>
    public static int getCurrentPetId()
    {
        int vali = getVali(G_DataType.Pet_ID, false);
        if (vali < 0)
        {
            return -1;
        }
        if (vali >= 0x1f)
        {
            return vali;
        }
        return (vali + 0x1f);
    }

    /// <summary>
    /// Same scheme with offset 930: stored 5 gives 935, 950 gives 950, and any negative value gives
    /// -1.
    /// </summary>
    public static int getCurrentRiderId()
    {
        int vali = getVali(G_DataType.Rider_ID, false);
        if (vali < 0)
        {
            return -1;
        }
        if (vali >= 930)
        {
            return vali;
        }
        return (vali + 930);
    }

    /// <summary>
    /// There is no negative check here. Values under 100 get 100 added, so stored 3 gives 103 and
    /// -1 gives 99.
    /// </summary>
    public static int getCurrentRoleId()
    {
        int vali = getVali(G_DataType.Role_Id, false);
        if (vali >= 100)
        {
            return vali;
        }
        return (vali + 100);
    }

    /// <summary>
    /// Inverse of getCurrentRoleId: stored 103 and stored 3 both give 3.
    /// </summary>
    public static int getCurrentRoleIndex()
    {
        int vali = getVali(G_DataType.Role_Id, false);
        if (vali < 100)
        {
            return vali;
        }
        return (vali - 100);
    }

    /// <summary>
    /// Same offset scheme with 960; a negative slot value yields -1.
    /// </summary>
    public static int getCurrentSnowboardId()
    {
        int vali = getVali(G_DataType.Snow_Board_Index, false);
        if (vali < 0)
        {
            return -1;
        }
        if (vali >= 960)
        {
            return vali;
        }
        return (vali + 960);
    }

    public static float getValf(G_DataType type, bool tryParse = false)
    {
        return mData.data[(int) type].getValf(tryParse);
    }

    /// <summary>
    /// Casts the pick-up type straight to a data type, so each PickUpType value reads the slot with
    /// the same number.
    /// </summary>
    public static int getVali(PickUpType type)
    {
        return getVali((G_DataType) type, false);
    }

    public static int getVali(G_DataType type, bool tryParse = false)
    {
        return mData.data[(int) type].getVali(tryParse);
    }

    /// <summary>
    /// A negative index reads the slot itself, and an index past the child list returns 0 instead
    /// of throwing.
    /// </summary>
    public static int getVali(G_DataType type, int index)
    {
        G_Data data = mData.data[(int) type];
        if (index < 0)
        {
            return data.getVali(false);
        }
        if (data.list.Count <= index)
        {
            return 0;
        }
        return data.list[index].getVali(false);
    }

    public static string getValstr(G_DataType type, bool tryParse = false)
    {
        return mData.data[(int) type].getValstr(tryParse);
    }

    private static bool hasEvent(G_DataType type)
    {
        return events.ContainsKey(type);
    }

    /// <summary>
    /// The null check makes this body run once. registerEvt uses Dictionary.Add, which throws on a
    /// key already present. loadConfig must come before the setVal calls, because they index mData.
    /// </summary>
    public static void Initialize()
    {
        if (mData == null)
        {
            registerEvt();
            loadConfig();
            int activityId = getActivityId();
            setVal(G_DataType.Activity_ID, activityId);
            List<G_DataType> list = new List<G_DataType>();
            list.Add(G_DataType.Weapon_Id);
            list.Add(G_DataType.Pet_ID);
            list.Add(G_DataType.Rider_ID);
            list.Add(G_DataType.Snow_Board_Index);
            List<G_DataType> list2 = list;
            int count = list2.Count;
            // -1 marks "none", which the pet, rider and snowboard getters return as -1.
            for (int i = 0; i < count; i++)
            {
                setVal(list2[i], -1);
            }
            // Through setVal this also saves -9999 to PlayerUtils. A negative level keeps
            // ResetInGame from setting HasEnterLevelMode.
            setVal(G_DataType.Game_Level, -9999);
            CurrentGaming = false;
        }
    }

    private static void loadConfig()
    {
        int capacity = 0x97;
        mData = new G_DataInfo();
        mData.data = new G_Data[capacity];
        for (int i = 0; i < capacity; i++)
        {
            mData.data[i] = new G_Data();
        }
    }

    /// <summary>
    /// Links seven data types to their event objects; setters dispatch only for these types.
    /// </summary>
    private static void registerEvt()
    {
        events.Add(G_DataType.Game_Status, mGameStatusEvt);
        eventFlags |= 4L;
        events.Add(G_DataType.Last_Consume_Prop, mConsumeEVT);
        eventFlags |= 1125899906842624L;
        events.Add(G_DataType.Health, mHealthEvt);
        eventFlags |= 1099511627776L;
        events.Add(G_DataType.Coin_Collection, mCollectionCoinEvt);
        eventFlags |= 549755813888L;
        events.Add(G_DataType.Kill_NPC, mKillNpcEvent);
        eventFlags |= 4398046511104L;
        events.Add(G_DataType.Task_Progress, mTaskProgressEvent);
        eventFlags |= 2251799813685248L;
        events.Add(G_DataType.Game_Time_Remain, mTimeRemainChangeEvent);
        eventFlags |= 281474976710656L;
    }

    /// <summary>
    /// Resets every slot from D_Reset_At_Game_Start_Begine up to index 99 and leaves slots at 100
    /// and above untouched. It then clears cost items and dynamic data.
    /// </summary>
    public static void ResetInGame()
    {
        Log.d("ResetInGame");
        for (G_DataType type = G_DataType.D_Reset_At_Game_Start_Begine; (int) type < 100; type++)
        {
            mData.data[(int) type].Reset();
        }
        costItems.Clear();
        DynamicData.Clear();
        mStartGameEvent.curLevelId = getVali(G_DataType.Game_Level, false);
        // The string passed first reaches listeners as the sender, while routing uses the event's
        // own Tag.
        GameEventDispatcher.dispatcherEvent("G_StartGameEvent", mStartGameEvent);
        // Only a level of 0 or more sets the persisted flag, and nothing here clears it.
        if (mStartGameEvent.curLevelId >= 0)
        {
            HasEnterLevelMode = true;
        }
        CurrentGaming = true;
    }

    public static void setCurrentChannel(GameChannel channel)
    {
        setVal(G_DataType.GAME_CHANNEL, (int) channel);
    }

    /// <summary>
    /// The slot is written before the event fires, so listeners read the new value; the maxima are
    /// updated only after the listeners run.
    /// </summary>
    public static void setVal(G_DataType type, int val)
    {
        mData.data[(int) type].setVal(val);
        if (hasEvent(type))
        {
            GameEventDispatcher.dispatcherEvent(null, events[type]);
        }
        if (type == G_DataType.Game_Level)
        {
            PlayerUtils.Save("last_game_level__", val);
        }
        switch (type)
        {
            case G_DataType.D_Reset_At_Game_Start_Begine:
            {
                int num = getVali(G_DataType.Constant_Start, false);
                int num2 = getVali(G_DataType.D_Reset_At_Game_Start_Begine, false);
                if (num < num2)
                {
                    setVal(G_DataType.Constant_Start, num2);
                }
                break;
            }
            case G_DataType.Score_Game:
            {
                int num3 = getVali(G_DataType.Score_Highest, false);
                int num4 = getVali(G_DataType.Score_Game, false);
                if (num3 < num4)
                {
                    setVal(G_DataType.Score_Highest, num4);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Comparisons use the float fields, so maxima set here land in Fval, not in the int field that
    /// getVali reads without tryParse.
    /// </summary>
    public static void setVal(G_DataType type, float val)
    {
        mData.data[(int) type].setVal(val);
        if (hasEvent(type))
        {
            GameEventDispatcher.dispatcherEvent(null, events[type]);
        }
        switch (type)
        {
            case G_DataType.D_Reset_At_Game_Start_Begine:
            {
                float num = getValf(G_DataType.Constant_Start, false);
                float num2 = getValf(G_DataType.D_Reset_At_Game_Start_Begine, false);
                if (num < num2)
                {
                    setVal(G_DataType.Constant_Start, num2);
                }
                break;
            }
            case G_DataType.Score_Game:
            {
                float num3 = getValf(G_DataType.Score_Highest, false);
                float num4 = getValf(G_DataType.Score_Game, false);
                if (num3 < num4)
                {
                    setVal(G_DataType.Score_Highest, num4);
                }
                break;
            }
        }
    }

    /// <summary>
    /// String writes fire the event but update no maxima.
    /// </summary>
    public static void setVal(G_DataType type, string val)
    {
        mData.data[(int) type].setVal(val);
        if (hasEvent(type))
        {
            GameEventDispatcher.dispatcherEvent(null, events[type]);
        }
    }

    /// <summary>
    /// Kept as 0 or 1 in the Count slot, so it goes through setVal and would dispatch if that type
    /// had an event.
    /// </summary>
    public static bool CurrentGaming
    {
        get
        {
            return (getVali(G_DataType.Count, false) == 1);
        }
        set
        {
            Log.d("CurrentGaming : " + value);
            setVal(G_DataType.Count, !value ? 0 : 1);
        }
    }

    /// <summary>
    /// Persisted through PlayerUtils rather than mData. The setter stores 1 whatever value is
    /// assigned.
    /// </summary>
    public static bool HasEnterLevelMode
    {
        get
        {
            return (PlayerUtils.GetInt("is_user_has_enter_level_mode", 0) == 1);
        }
        set
        {
            PlayerUtils.Save("is_user_has_enter_level_mode", 1);
        }
    }
}
