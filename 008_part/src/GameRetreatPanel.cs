/*
 * Retreat offer panel for a failed challenge. Init loads the price, with a fallback of 15 of item
 * 1, and the number of free uses granted by privilege. It computes the challenge result and
 * animates a progress slider toward the player's points. Retreating spends a free use, which is
 * counted per play mode in player storage, or the item price; if the player lacks the item, a
 * purchase starts and success retries the retreat. Closing shows either the endless GameOverPanel
 * or the game result.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class GameRetreatPanel : MonoBehaviour
{
    public const string Name = "GameRetreatPanel";

    private static GameRetreatPanel instance;

    public Image m_imageIcon;
    public Text m_textInfo;
    public Text m_labelMoneyNumber;
    public Image m_spriteMoneySpecies;

    private GameOverMessage m_message;

    private int m_privilegeFreeCount;
    /// <summary>
    /// The key includes m_level, which holds the play mode, so each mode keeps its own count of
    /// used free retreats.
    /// </summary>
    private int m_privilegeFreeUseCount
    {
        get
        {
            return PlayerUtils.GetInt("game_layer_free_privilege_" + m_level, 0);
        }
        set
        {
            PlayerUtils.Save("game_layer_free_privilege_" + m_level, value);
        }
    }

    private int m_level;

    public Slider m_slider;

    private int m_endlessType;
    private Item mPrice;
    public void OnClickClose()
    {
        GameRunUI.Hide();
        UIManager.instance.HidePanel(Name,false);
        GameRunUI.instance.ShowTargetPanel(false);
        // A negative play mode takes the game-over path, which also records the score and distance
        // with RankManager.
        if (GameDataManager.getVali(G_DataType.PlayMode, false) < 0)
        {
            GameHelper.ShowPanelExpand(UIManager.instance, "GameOverPanel",0);
            RankManager.instance.HandlePlayerScoreOnGameOver(LTUIInterface.instance.GetPlayerRunScoreWithAdd());
            RankManager.instance.SaveDistance((int)DynamicData.RunDistance);
        }
        else
        {
            UIGameResult.Show(m_message, false );
        }
    }

    public void OnClickRetreat()
    {
        // Free uses are checked first; for example, 2 granted and 1 used still allows a free
        // retreat.
        if (m_privilegeFreeUseCount < m_privilegeFreeCount)
        {
            DealRetreat();
        }
        else
        {
            LogSender.SaveIntentPayInfo(PayReason.Shopping, 3003, -1, -1, PayPos.BuyGoods, "");

            // UseItem is expected to deduct the price and report success. If it fails, a purchase
            // is started whose amount depends on whether the price item is 1.
            if (ItemManager.instance.UseItem(mPrice.itemId, mPrice.Count))
            {
                DealRetreat();
            }
            else
            {
                if (mPrice.itemId == 1)
                {
                    PaymentManager.instance.StartBuyItem(-1,mPrice.itemId, 70,OnBuyResult);
                }
                else
                {
                    PaymentManager.instance.StartBuyItem(-1,mPrice.itemId, 10000,OnBuyResult);
                }
            }
        }
    }
    private void OnBuyResult(bool result,int param1,int param2)
    {
        if (result)
        {
            // After a successful purchase the click is replayed, so the price is now paid with the
            // bought items.
            OnClickRetreat();
        }
    }
    private void DealRetreat()
    {
        UIManager.instance.HidePanel(Name,false);

        // The count is raised only when a free use was available, so paid retreats do not consume
        // free uses.
        if (m_privilegeFreeUseCount < m_privilegeFreeCount)
        {
            m_privilegeFreeUseCount++;
        }
        Retreat();
    }

    private void Retreat()
    {
       
        LTUIInterface.instance.mInf.OnClickRetreat();
    }

    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, Name,0);
        instance.init();
        
    }

    private void init()
    {
         
        mPrice = DataController.instance.GetRetreatPrice();
        if (mPrice == null)
        {
            mPrice = new Item();
            //保护机制-20140801
            mPrice.itemId = 1;
            mPrice.Count = 15;
        }
        // The play mode must be read before Refresh, because the free-use count is keyed by it.
        m_level = GameDataManager.getVali(G_DataType.PlayMode, false);
        
        m_privilegeFreeCount = (int)AdditionManager.instance.CalcPrivilegeResult();


        int point = (int)ModelLevelManager.instance.getPoint();
        Debug.LogError("point === "+point);
        ChallengeFailedResultMessage resultMessage = ModelLevelManager.instance.challengeFailed(point);
        // m_endlessType is filled in OnEnable and decides whether the result is built as the
        // Infinite3 style.
        m_message = ModelLevelManager.instance.gameOverAndGetReward(resultMessage.targetPoint,m_endlessType == (int)ModelLevelManager.PlayStyle.Infinite3,false,true);
        // The slider's maximum is the first star condition of the challenge.
        m_slider.maxValue = m_message.Full_Message.getStarCondition()[0];
        Refresh();
    }

    public void OnEnable()
    {
        m_endlessType = GameDataManager.getVali(G_DataType.PlayModeChild, false);

    }

    private void Refresh()
    {
        RefreshIcon();
        RefreshButton();
        RefreshSlider();

    }

    private void RefreshSlider()
    {
        // Pausing the tween with this id stops a previous run from driving the slider alongside
        // the new one.
        DOTween.Pause("GameRetreatPanel_slider");
        // Counts up from 0 to the player's points over 2 seconds, updating the text as
        // "current/max" on each step.
        DOTween.To(value =>
        {
            m_textInfo.text = ((int)value)   + "/" +  m_slider.maxValue;
            m_slider.value = value;

        }, 0, ModelLevelManager.instance.getPoint(), 2f).SetId("GameRetreatPanel_slider");
    }

    private void RefreshIcon()
    {
        GameHelper.SetSpriteCustom(m_imageIcon,m_message.Full_Message.iconSpriteName);
    }

    private void RefreshButton()
    {

        if (m_privilegeFreeUseCount < m_privilegeFreeCount)
        {
            m_spriteMoneySpecies.gameObject.SetActive(false);
            // Shows the free uses left; for example, 3 granted and 1 used shows "免费次数 x2".
            m_labelMoneyNumber.text = "免费次数 x" + (m_privilegeFreeCount - m_privilegeFreeUseCount);
        }
        else
        {
            m_spriteMoneySpecies.gameObject.SetActive(true);
            ImageUtil.SetSprite(m_spriteMoneySpecies, ItemManager.instance.GetItem(mPrice.itemId).spriteName);
            m_labelMoneyNumber.text = " x" + (mPrice.Count).ToString();
        }
    }


    #region MUNITY

    public void Awake()
    {
        instance = this;
    }
    #endregion
}
