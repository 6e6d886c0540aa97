/*
 * Builds the player's character model under PlayerContainer and wires it to a CharacterControl and
 * Healthy component. Init stores a one-shot callback, then initShips reads the current role, pet
 * and equipment skin from GameDataManager and calls createPlayer. createPlayer destroys any
 * previous model, loads the chosen role's model (or a Resources prefab plus model), resets its
 * local transform, hooks up its PlayerModelController and records its renderers. Relay keeps each
 * role index's last health value in playerHealty so that switching roles can restore it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ZPStudio;
public class ShipsControl : MonoBehaviour {
    public Healthy healthy;
    [HideInInspector]
    public GameObject Boat;
    public GameObject PlayerContainer;
    /// <summary>
    /// Fired once, at the end of a successful createPlayer, then cleared.
    /// </summary>
    private OnPlayerInitCallback onPlayerInitCallback;

    public CharacterControl characterContrl;

    /// <summary>
    /// Maps a role index to the health value it had when Relay last switched away from it.
    /// </summary>
    public Dictionary<int, int> playerHealty;

    public int playerId = -1;
    private Transform tempPlayerParent = null;
    private Vector3 tempDriverConPos = Vector3.zero;

    public void setCharacterContrl(CharacterControl _characterContrl)
    {
        characterContrl = _characterContrl;
    }
    public delegate void OnPlayerInitCallback();
    public void Init(OnPlayerInitCallback _callback,int value=-1)
    {
        onPlayerInitCallback = _callback;
        initShips();
        if (healthy == null) healthy = GetComponent<Healthy>();
        if (healthy != null) healthy.Init(value);
    }

    private void Awake() {
        playerHealty = new Dictionary<int, int>();
    }


    public void initShips()
    {
        if (characterContrl == null) characterContrl = PlayerControl.Instance;
        playerId = GameDataManager.getCurrentRoleIndex();
        characterContrl.petId = GameDataManager.getVali(G_DataType.Role_CarPet, false);
        PlayerControl.Instance.equipId = GameDataManager.getVali(G_DataType.Role_EquipSkin, false);
        ZPStudio.Logger.Info("initShips___PlayerId = " + playerId + ", petId = " + characterContrl.petId);
        createPlayer();
    }

    public void Relay(int id)
    {
        // Saves the outgoing role's health before Init reloads playerId from GameDataManager.
        playerHealty[playerId] = healthy.HealthyValue;
        // A role that was never saved gets -1, which is passed on to healthy.Init as its value.
        int hurt = playerHealty.ContainsKey(id)?playerHealty[id]:-1;
        Init(null, hurt);
        if(LTUIInterface.instance != null) LTUIInterface.instance.OnPlayerHurt(Healthy.instance.HealthyValue);
    }
    
    public void UpgradeRoleInGame()
    {
        initShips();
    }

    private void createPlayer(){
        if(!characterContrl.IsPlayer()) return;
        ZPStudio.Logger.Info("createPlayer:"+playerId);
        //加载玩家预设
        if (Boat != null)
        {
            // Destroy only takes effect at the end of the frame. Detaching first keeps the old
            // model out of the hierarchy that is searched for renderers further down.
            Boat.transform.SetParent(null);
            Destroy(Boat);
            Boat = null;
        }
        GameModelHelper gameModel = null;
        if (!GameControl.instance.isRunFromGame)
        {
            gameModel = GameModelHelper.getGameModelHelperByItemIDStart(ItemIDCustom.ChooseRole);//载入玩家选择的角色
        }
        if (gameModel == null)
        {
            Boat = Instantiate(Resources.Load("Players/Prefab/PlayerPrefab", typeof(GameObject))) as GameObject;
            // Model files are numbered from 1, so playerId 0 loads Player_1.
            GameObject playerModel = Instantiate(Resources.Load("Players/Model/Player_" + (playerId + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
            playerModel.transform.parent = Boat.transform;
        }
        else
        {
            // Indices below 100 are shifted into the model helper's range: playerId 3 loads model
            // 103, and 105 stays 105.
            ModelInfoItem modelInfo = gameModel.loadModle(playerId< 100 ?playerId+ 100: playerId);//载入模型
            if (modelInfo.modelObj == null)
            {
                ZPStudio.Logger.Error("人物模型加载失败！！！");
                if (UIManager.instance != null) UIManager.instance.showAlertTip("当前选择角色发生错误，使用默认角色进行游戏！");
                // On failure the method falls back to role 0 and retries. The recursive call then
                // runs the callback, so this frame just returns.
                playerId = 0;
                createPlayer();
                return;
            }
            Boat = modelInfo.modelObj;
        }
        ZPStudio.Logger.Info("Boat:" + Boat);
        // The local position, rotation and scale are reset so every model sits exactly at the
        // container's origin, whatever prefab it came from.
        Boat.transform.parent = PlayerContainer.transform;
        Boat.transform.localPosition = Vector3.zero;
        Boat.transform.localRotation = Quaternion.identity;
        Boat.transform.localScale = Vector3.one;

        //设置玩家信息
        characterContrl.characterModelCtrl = Boat.GetComponent<PlayerModelController>();
        if (characterContrl.characterModelCtrl != null)
        {
            characterContrl.characterModelCtrl.init(characterContrl, false);
        }

        //记录玩家模型
        if (healthy) healthy.renders = GetComponentsInChildren<SkinnedMeshRenderer>();
        // Frees assets left unreferenced by the destroyed previous model.
        Resources.UnloadUnusedAssets();
        if (onPlayerInitCallback != null) onPlayerInitCallback();
        onPlayerInitCallback = null;
    }
}
