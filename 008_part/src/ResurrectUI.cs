/*
 * Drives the resurrect screen shown when the player dies: it shows the run score and mission
 * detail, offers an upgrade or a resurrect, and starts a timed guide coroutine for one of them.
 * OnEnable sets everything up, and a persisted play counter decides which button the guide
 * targets. Role upgrade events redraw the upgrade hints for the current role, and OnClose leaves
 * the run for a result or game-over panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 复活界面
/// </summary>
public class ResurrectUI : MonoBehaviour
{
    public Text detailLabel;

    public Text tipLabel;

    /// <summary>
    /// Cycles in ShowGuideButton; at 0.7 seconds a cycle, 100 cycles last about 70 seconds.
    /// </summary>
    private int flashNum = 100;

    public GameObject upgradeNumObj;
    public GameObject upgradeMask;
    public GameObject upgradeGroup;
    public GameObject resurrentGroup;

    public GameObject closeGroup;

    public GameObject xiaobai;

    int m_endless;

    public Image missionType;
    public Image targetName;

    public Text leftDistance;

    public Text scoreLabel;

    public GameObject randomMissionInfo;

    public AudioClip scoreAudio;

    public AnimationCurve aniCurve;

    void Awake()
    {
        // Registered for the object's whole life rather than while enabled, so upgrades made while
        // hidden still update the hints.
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnRoleUpgradeEvent);
    }

    public void updateBtnEffectAndTip(int type = 0)
    {
        int curRoleLevel = LTUIInterface.instance.GetRoleLevel(RoleManager.instance.curRoleID);

        // Stops any running guide coroutine so only one runs; coroutines started by name are
        // stopped by this as well.
        StopAllCoroutines();

        // Type 0 reads the stored play count: 1 to 3 guides resurrect; above 3, a role below level
        // 5 gets a coin flip between upgrade and resurrect, otherwise resurrect. A stored 0 starts
        // nothing. The count then grows by one on every type-0 call.
        if (type == 0)
        {
			if (getPlayCount > 0 && getPlayCount <= 3)
			{
				// 第一波             ( 已死 < 3 )
				upgradeGroup.transform.localScale = Vector3.one;
				StartCoroutine("ShowGuideButton", resurrentGroup);
			}
			else if (getPlayCount > 3)
			{
				if (curRoleLevel < 5)
				{
					// The int Range excludes 2, so guidType is 0 or 1.
					int guidType = UnityEngine.Random.Range(0, 2);
					if (guidType == 0)
					{
						resurrentGroup.transform.localScale = Vector3.one;
						StartCoroutine("ShowGuideButton", upgradeGroup);
					}
					else
					{
						upgradeGroup.transform.localScale = Vector3.one;
						StartCoroutine("ShowGuideButton", resurrentGroup);
					}
				}
				else
				{
					upgradeGroup.transform.localScale = Vector3.one;
					StartCoroutine("ShowGuideButton", resurrentGroup);
				}
			}
			getPlayCount += 1;
        }
        else if (type == 1)
        {
            // Type 1 always guides resurrect; other types only stop the coroutines.
            upgradeGroup.transform.localScale = Vector3.one;
			StartCoroutine("ShowGuideButton", resurrentGroup);
        }
    }

    /// <summary>
    /// One cycle waits 0.35 seconds twice, repeated flashNum times.
    /// </summary>
    IEnumerator ShowGuideButton(GameObject btn)
    {
        for (int i = 0; i < flashNum; i++)
        {
            yield return new WaitForSeconds(0.35f);
            yield return new WaitForSeconds(0.35f);
        }

        yield return 1;
    }

    void OnEnable()
    {
		m_endless = GameDataManager.getVali(G_DataType.ENDLESS_Type, false); 

        resurrentGroup.transform.localScale = Vector3.one;
        upgradeGroup.transform.localScale = Vector3.one;
        updateBtnEffectAndTip();
        int curRoleId = RoleManager.instance.curRoleID;

        scoreLabel.text = LTUIInterface.instance.GetPlayerRunScore().ToString();

        UpdateMissionInfo();

        ShowBuyOrUpgradeButton();
    }

    public void UpdateMissionInfo() 
    {
        xiaobai.SetActive(false);
        randomMissionInfo.SetActive(false);

        ImageUtil.SetSprite(missionType, "renwumubiao_3");

        RankManager.instance.HandlePlayerScoreOnDie(SetDetail);
    }

    /// <summary>
    /// Counts the score label up along aniCurve. Time advances by 6% of the clip length per step,
    /// so there are about 17 steps whatever the clip's length; e.g. a score of 2000 at factor 0.25
    /// shows 500. The exact score is written at the end, then the buttons appear and the guide
    /// restarts, which counts as another play.
    /// </summary>
    IEnumerator ShowAniScore()
    {
        int score = LTUIInterface.instance.GetPlayerRunScore();

        float length = scoreAudio.length;
        float time = 0;
        float factor = 0;
        while(time<length)
        {
            factor = Mathf.Clamp01(aniCurve.Evaluate(time/length));
            scoreLabel.text = Mathf.FloorToInt(score * factor).ToString();
            time+= length*0.06f;
            yield return new WaitForSeconds(length * 0.06f);
        }
        scoreLabel.text = score.ToString();

        upgradeGroup.SetActive(true);
        resurrentGroup.SetActive(true);
        closeGroup.SetActive(true);
        updateBtnEffectAndTip();

    }

    void Update()
    {

    }

    void SetDetail(string info)
    {
        detailLabel.text = info;
    }

    void ShowBuyOrUpgradeButton() 
    {
        int curRoleId = RoleManager.instance.curRoleID;
        bool isUnLock = LTUIInterface.instance.IsRoleUnlock(curRoleId);
        int curLv = LTUIInterface.instance.GetRoleLevel(curRoleId);

        // Shows the levels left to reach 5, e.g. level 2 shows 3; hidden when locked or at level 5
        // or above.
        if (curLv < 5)
        {
            upgradeNumObj.transform.FindChild("num").GetComponent<Text>().text = (5 - curLv).ToString();
        }
        upgradeNumObj.SetActive(isUnLock && curLv < 5);


        // Role 100 at level 1 gets the mask, which blocks OnClose and changes what OnUpgrade does.
        if (curRoleId == 100 && curLv==1)
        {
            upgradeMask.SetActive(true);

        }
        else
        {
            upgradeMask.SetActive(false);
        }

    }

    /// <summary>
    /// Persisted in PlayerPrefs, 0 when never set.
    /// </summary>
    private int getPlayCount
    {
        set { PlayerPrefs.SetInt("PlayGameCount_reg", value); }
        get { return PlayerPrefs.GetInt("PlayGameCount_reg",0); }//0 first 
    }

    void OnClose()
    {
        if (upgradeMask.activeSelf)
        {
            return ;
        }

        GameRunUI.Hide();
        GameRunUI.instance.ShowTargetPanel(false);


        // Same end-of-run flow as PushUI.BackFromResurrect, but passes true where that path passes
        // false to the reward call and result view.
        if (GameDataManager.getVali(G_DataType.MISSION_ID, false) >= 0)
        {
            int point = GameDataManager.getVali(G_DataType.RESULT_SCORE, false);
            ChallengeFailedResultMessage challResult = ModelLevelManager.instance.challengeFailed(point);

            GameOverMessage overMesage = ModelLevelManager.instance.gameOverAndGetReward(challResult.targetPoint, m_endless == 3, true, true);

            GameRunUI.instance.ShowTargetPanel(false);
            UIGameResult.Show(overMesage, true);

        }
        else
        {

            GameHelper.ShowPanelExpand(UIManager.instance, "GameOverPanel");
        }
    }

    void OnUpgrade()
    {

        // The upgrade view gets the mask state; with the mask up the click only drops the mask and
        // skips the guide update.
        UpgradeInGame.Show(RoleManager.instance.curRoleID, upgradeMask.activeSelf);

        if (upgradeMask.activeSelf)
        {
            upgradeMask.SetActive(false);
            return;
        } 
        updateBtnEffectAndTip(0);
    }

    void OnResurrection()
    {
        LogSender.SaveIntentPayInfo(PayReason.USE_PROPS, (int)ItemID.Prop_00, RoleManager.instance.curRoleID, (int)PropItemRecordID.USED_IN_RESUME, PayPos.ResurrectUiResurrect);
        LTUIInterface.instance.PayPlayerResurrection(false);
    }

    public void OnRoleUpgradeEvent(object sender,GameEvent evt)
    {
        ItemUpgradeEvent e = (ItemUpgradeEvent)evt;

        Item item = ItemManager.instance.GetItem(e.itemId);
        // Only upgrades of the current role redraw the hints.
        if (item.tag == "role")
        {
            if (RoleManager.instance.curRoleID == item.itemId)
            {
                ShowBuyOrUpgradeButton();
            }
        }
    }
}
