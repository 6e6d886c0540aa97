/*
 * Connects the UI to the running rowing game. It pauses and resumes play through the shared
 * Master.GameState and the music, and switches guns through BulletCreateUtils and an animator
 * event. It also spawns the equipped air pet, fires skills, revives and resets the player, and
 * reports tutorial, loading and buff state. SaveGameStateAndPause and ReverseGameState work as a
 * pair through Master.PreGameState. Several methods read PlayerControl.Instance without a null
 * check, so they need a player in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using ServerLib;
using DG.Tweening;

public class RowingUIGameInterface : UIInterface
{
    #region 构造函数

    public RowingUIGameInterface()
    {

    }

    #endregion

    #region 暂停/恢复游戏
    /// <summary>
    /// 暂停游戏
    /// </summary>
    public bool PauseGame()
    {
        // Only Running moves to Pause, and the return value tells the caller whether this call
        // paused anything; an already paused game returns false.
        if (Master.GameState == GameState.Running)
        {
            Master.GameState = GameState.Pause;
            MusicManager.instance.PauseBGM();
            return true;
        }
        return false;
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ResumeGame()
    {
        // A pause held by LevelModelManager blocks resuming, so a UI resume cannot override a
        // level-driven pause.
        if (Master.GameState == GameState.Pause && !LevelModelManager.Instance.IsPause)
        {
            Master.GameState = GameState.Running;
            MusicManager.instance.PlayBGM();
        }
    }

    #endregion

    #region 弹药库功能
    /// <summary>
    /// 选中主武器
    /// </summary>
    /// <returns></returns>
    public bool SelectMainGun()
    {
        //武器的id转为枪的序号
        int select_kind = GunManager.instance.GetMainWeaponItemID() - 1100 + 1;
        // Item IDs map to 1-based gun kinds: for example, ID 1100 gives kind 1 and ID 1102 gives
        // 1102 - 1100 + 1 = 3.
        return SelectGun(select_kind);
    }
    /// <summary>
    /// 选中副武器
    /// </summary>
    /// <returns></returns>
    public bool SelectSideGun()
    {
        int select_kind = GunManager.instance.GetSideWeaponItemID() - 1100 + 1;
        return SelectGun(select_kind);
    }

    private bool SelectGun(int newKind)
    {
        // CurrentKind differing from WaitToChangeKind means a switch is still pending, so a second
        // request is refused, as is selecting the gun already held.
        if (BulletCreateUtils.Instance.CurrentKind != BulletCreateUtils.Instance.WaitToChangeKind ||
            BulletCreateUtils.Instance.CurrentKind == newKind)
        {
            //正在换枪、或当前枪就是选中的枪
            return false;
        }

        if (!PlayerControl.Instance.characterModelCtrl.aniControl.IsCanChangeGun())
        {
            //不可切换
            return false;
        }
        // Only the pending kind is set here and CurrentKind is left unchanged, which makes the
        // check above see a switch in progress until something else updates CurrentKind.
        BulletCreateUtils.Instance.WaitToChangeKind = newKind;
        GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.ChangeGun, 0));
        return true;
    }

    #endregion

    #region
    /// <summary>
    /// 一局游戏结束后获取角色的经验值
    /// </summary>
    /// <returns></returns>
    public int GetEXPOfRank()
    {
        // The experience reported is simply the level's TotalEnemy count.
        return LevelModelManager.Instance.TotalEnemy;
    }

    #endregion

    #region 宠物空中跟随
    /// <summary>
    /// 召唤空中宠物
    /// </summary>
    public void SummonPet()
    {
        // IDs below 31 are not air pets, and an existing PetController means one is already out,
        // so no second pet is spawned.
        if (PetManagerY.EquippedPetItemID < 31 || PetController.Instance != null)
        {
            return;
        }
        // The pool index is the pet ID shifted to start at 1: ID 31 gives index 1, ID 33 gives
        // index 3.
        GameObject go = LTPoolManager.Instance.Spawn("Pets/Model", PetManagerY.EquippedPetItemID - 31 + 1, true);
        PetController pet = go.GetComponentOK<PetController>();
        pet.Initalize(PetManagerY.EquippedPetItemID);
    }
    #endregion

    #region tutorial

    /// <summary>
    /// 是否是引导场
    /// </summary>
    public bool isTutorial()
    {
        if (TutorialManager.instance != null)
        {
            return TutorialManager.instance.IsTutorial;
        }

        return false;
    }
    #endregion

    #region 是否有双倍金币的buff
    public void addPet()
    {
    }

    public bool isDoubleCoin()
    {
        return PlayerControl.Instance.flags.isDoubleCoin;
    }
    #endregion

    #region 道具功能
    public bool UseProp(PropType propType, ref float duration)
    {
        return false;
    }
    #endregion
    public void overCg()
    {
        // DontRequireReceiver keeps this from logging an error when no script on "Control" handles
        // OverCG.
        GameObject.Find("Control").SendMessage("OverCG", SendMessageOptions.DontRequireReceiver);
    }
    #region 添加角色英雄

    public void createRoadAndRole(bool bl)
    {
        PlayerControl.Instance.shipsContrl.UpgradeRoleInGame();
    }

    /// <summary>
    /// 使用道具复活(会扣除玩家的货币）
    /// </summary>
    public void Resurrection()
    {
        if (PlayerControl.Instance != null)
            PlayerControl.Instance.Resurrection(true);
    }
    #endregion

    public float getLoadAssetPercent()
    {
        // Reports 0 until an AssetManager exists.
        if (AssetManager.instance != null)
            return AssetManager.instance.loadedAssetPercent;
        else
            return 0;
    }

    public int getPlayerSingleRoundCurrencyWithoutEncode()//获取玩家本次游戏金币数
    {
        return 100;
    }

    public void addCoin(int num)
    {
    }

    #region 游戏暂停相关

    /// <summary>
    /// 还原之前的游戏状态
    /// </summary>
    public void ReverseGameState()
    {
        // Restores whatever SaveGameStateAndPause stored; this does not touch the music.
        Master.GameState = Master.PreGameState;
    }

    /// <summary>
    /// 保存游戏状态并暂停游戏
    /// </summary>
    public void SaveGameStateAndPause()
    {
        // The state is saved before it is overwritten. Unlike PauseGame, this pauses from any
        // state and leaves the BGM playing.
        Master.PreGameState = Master.GameState;
        Master.GameState = GameState.Pause;
    }

    public bool IsGameRunState()
    {
        return Master.GameState == GameState.Running;
    }

    /// <summary>
    /// 播放换宠物动作
    /// </summary>
    public void PlayChoiceAnima(int petId)
    {
        LanbeRa.Logger.Info("PlayChoiceAnima:" + petId);
        // The pet ID is sent shifted by one (petId 0 is sent as 1), while PlayRoleChoiceAnima
        // passes its ID unchanged.
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Pet_Idle, petId + 1));
    }

    /// <summary>
    /// 播放换角色动作
    /// </summary>
    public void PlayRoleChoiceAnima(int aniId)
    {
        LanbeRa.Logger.Info("PlayRoleChoiceAnima:" + aniId);
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Role_Idle, aniId));
    }

    /// <summary>
    /// 播放需要宠物的动作
    /// </summary>
    public void PlayNeedPetAni()
    {
        LanbeRa.Logger.Info("PlayNeedPetAni:");
        GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0));
    }

    /// <summary>
    /// 使用角色技能
    /// </summary>
    /// <param name="skillID">技能ID</param>
    /// <param name="release">false按下技能，true释放技能ID</param>
    public bool UseRoleSkill(int skillID, bool release)
    {
        // Any positive ID is cast straight to ItemIDCustom, and the release flag is not read, so
        // press and release make the same call.
        if (skillID > 0)
        {
            ItemIDCustom itemIDCustom = (ItemIDCustom)skillID;
            SkillController.Instance.UseSkillData(itemIDCustom);
            return true;
        }
        return false;
    }

    public void OnClickRetreat()
    {
        GameControl.instance.ResetGame();
    }

    #endregion
}
