/*
 * Runs the tutorial for a level. A flag saved per level in PlayerPrefs decides whether the
 * tutorial is active. Trigger zones call ShowTutorial to arm a gesture prompt and EndTutorial to
 * finish it, and each physics step points a finger at the nearest shootable enemy. Init relies on
 * Awake having set the shared instance.
 */
using System;
using UnityEngine;
using ZPStudio;
using Logger = ZPStudio.Logger;


public class TutorialManager : MonoBehaviour {
    [HowinInspectorLabel("是否跳过教学")]
    public bool isSkip = true;

    public static TutorialManager instance;
    public bool isEnableInput;//是否可以UI输入
    public bool isTutorial;//整体教学
    public Gesture curGesture; // 当前指示的手势

    [HideInInspector]
    public Gesture inputGesture; //当前输入的手势
    public float playerSpeed;
    public float slowTime = 1;
    [HideInInspector]
    public EnemyBase CurTutorialEnemy;
    private static Predicate<EnemyBase> mb;
    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    public void Init() {
        Logger.Info("TotoriaManager is Init.");

        // Without a UI manager the field keeps its Inspector value, but the state is still
        // published below.
        if (UIManager.instance != null)
            isTutorial = IsTutorial;

        GameDataManager.setVal(G_DataType.TutorialState, isTutorial ? 1 : 0);
    }

    public bool IsTutorial
    {
        get
        {
            if (isSkip)
            {
                return false;
            }
            // The saved key joins "IsTutorial" with the level ID and defaults to 1, so a level
            // whose flag was never written counts as a tutorial; for example, level 3 reads key
            // IsTutorial3.
            return LevelModelManager.Instance.IsTutorialLevel() && PlayerPrefs.GetInt("IsTutorial" + LevelModelManager.Instance.levelID, 1) == 1;
        }
        set
        {
            PlayerPrefs.SetInt("IsTutorial" + LevelModelManager.Instance.levelID, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }


    public void FixedUpdate()
    {
        // An enemy is picked only while none is held, and it stays picked until Unity reports it
        // as null, such as after it is destroyed.
        if (IsTutorial && CurTutorialEnemy == null && EnemyManager.Instance.TotalList.Count > 0) {
            CurTutorialEnemy = EnemyManager.Instance.GetNearsetEnemy(PlayerControl.Instance.characterModelCtrl.ParentTrans, delegate(EnemyBase enemy)
            {
                return enemy != null && enemy.CanShoot() && !enemy.CheckDead();
            });
            if (CurTutorialEnemy && GameRunUI.instance)
                GameRunUI.instance.ShowFinger(Camera.main.WorldToScreenPoint(CurTutorialEnemy.CenterPoint.position));
        }
    }

    /// <summary>
    /// 新手引导
    /// </summary>
    /// <param name="gesture">手势参数</param>
    /// <param name="target">手势框框</param>
    public void ShowTutorial(Gesture gesture, GameObject target)
    {
        // Without a UI manager, no sound plays and no gesture state changes.
        if (UIManager.instance == null)
            return;
        if (gesture == Gesture.left) MusicManager.instance.PlayerScrollLeft();
        else if (gesture == Gesture.right) MusicManager.instance.PlayerScrollRight();
        else if (gesture == Gesture.up) MusicManager.instance.PlayerScrollUp();
        else if (gesture == Gesture.down) MusicManager.instance.PlayerScrollDown();
        curGesture = gesture;
        inputGesture = Gesture.NONE;
        Logger.Info( " curGesture:" + curGesture);
        isEnableInput = true;
        playerSpeed = PlayerControl.Instance.currentSpeed;
    }

	/// <summary>
	/// 结束教学.
	/// </summary>
	public void EndTutorial() {
        isTutorial = false;
        isEnableInput = true;
        // Writing the property saves 0 under this level's key, so later reads of IsTutorial for
        // this level return false, even after a restart.
        IsTutorial = false;
        GameDataManager.setVal(G_DataType.TutorialState, 0);
        if (MusicManager.instance != null)
            MusicManager.instance.PlayEndTutorial();
        if (GameControl.instance.isLevelMode && LevelModelManager.Instance != null)
            LevelModelManager.Instance.StartLevelAfterTutorial();
        Logger.Info("EndTutorial");
    }
}
