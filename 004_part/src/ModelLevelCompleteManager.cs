/*
 * Tracks level clear state on top of the MODEL_LEVEL item count, which counts cleared levels. Init
 * opens level 1 when there is any progress, subscribes to item count changes and builds the
 * challenge list, and each later change to that count rebuilds the list. UpdateMessage records a
 * finished run's stars and raises progress. The star getters read the per-level values that
 * ModelLevelMessage stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class ModelLevelCompleteManager {

    const string COMPLETE_MESSAGE = "complete_message";


    List<ModelLevelCompleteMessage> completeMessages;


    public void UpdateMessage(int score, int starNum, bool isTimeLimit, bool isOpenNext)
    {
        //更新本关卡过关状态
        ModelLevelMessage mlm = ModelLevelManager.instance.getModelLevelMessage(ModelLevelManager.instance.CurLevelID);
        // Stored stars only rise: replaying a 3-star level for 1 star keeps 3.
        if (mlm.star < starNum)
        {
            mlm.star = starNum;
        }

        if (mlm.star > 0 && mlm.mStatue != LevelStatue.Open)
        {
            mlm.mStatue = LevelStatue.Open;     
        }

        int progress = ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count;

		//如果过关且跳过了之前的关则加上多余的
		if (mlm.star > 0 && progress < mlm.levelID) {
			ItemManager.instance.AddItem(ItemID.MODEL_LEVEL, mlm.levelID - progress);
		}
    }

    public int GetStarNum(int level)
    {
        return ModelLevelManager.instance.getModelLevelMessage(level).star;
    }

    public int NextChallengeLevel()
    {
        // Returns the zero-based index of the first level that cannot be challenged: with progress
        // 2 that is 3, and when every level is open it is the level count.
        for(int i=0;i<completeMessages.Count; i++)
        {
            if (!completeMessages[i].CanChallenge)
            {
                return i;
            }
        }
        return completeMessages.Count;
    }

    public int GetAllStarNumber()
    {
        int value = 0;
        ModelLevelMessage mlm;
		int levels = ModelLevelManager.instance.getLevelCount(); 
		// Only cleared levels count: with progress 3, the stars of levels 1 to 3 are summed.
		levels = Mathf.Min (levels, ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count);

		for (int i = 0; i < levels; i++) {
			mlm = ModelLevelManager.instance.getModelLevelMessage(i + 1);
			value += mlm.star;
		}
        return value;
    }

    public void Init()
    {
        Read();
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        openLevel();
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evet)
    {
        ItemCountChangeEvent itemEvent = evet as ItemCountChangeEvent;
        // Only changes to the MODEL_LEVEL count rebuild the list.
        if (itemEvent.itemId == ItemID.MODEL_LEVEL)
        {
            openLevel();
        }
    }

    /// <summary>
    /// Marks levels 1 through cleared count as Open, capped at the configured level count, and
    /// lists each level with whether it can be challenged (one past the cleared count can).
    /// </summary>
    private void openLevel()
    {
        Item i = ItemManager.instance.GetItem(ItemID.MODEL_LEVEL);
        int count = ModelLevelManager.instance.getLevelCount();
        completeMessages = new List<ModelLevelCompleteMessage>();
        for (int l = 0; l < count; l++)
            completeMessages.Add(new ModelLevelCompleteMessage(l + 1, l <= i.Count));
        count = Mathf.Min(count, i.Count);
        ModelLevelMessage mlm;
        for (int l = 0; l < count; l++)
        {
            mlm = ModelLevelManager.instance.getModelLevelMessage(l+1);
            mlm.mStatue = LevelStatue.Open;
        }
    }


    private void Read()
    {
        if (ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count>0)
        {
            ModelLevelMessage mlm = ModelLevelManager.instance.getModelLevelMessage(1);
            if(mlm.mStatue!=LevelStatue.Open)
            mlm.mStatue = LevelStatue.Open;
        }
    }

    

    private static ModelLevelCompleteManager _instance;

    private ModelLevelCompleteManager() { }

    /// <summary>
    /// Created lazily on first access, as a plain object rather than a Unity component.
    /// </summary>
    public static ModelLevelCompleteManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ModelLevelCompleteManager();
            }
            return _instance;
        }
    }
}
