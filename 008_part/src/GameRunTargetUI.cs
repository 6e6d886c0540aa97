/*
 * Shows the level's target intro and the counter for the target at the top. init displays the tips
 * panel over GameRunUI's shared black background and plays the start animators. callback_showTops
 * hides the tips and tweens the top icon in from the tips icon's position, then shows the enemy
 * count info. changeUIShow refreshes the top text for some level types using the level message's
 * Unit format string. GameFinish passes the result to the result screen.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameRunTargetUI : MonoBehaviour
{
    public GameObject m_objectTips;
    public Image m_imageTargetTips;
    public Text m_textTargetTips;

    public GameObject m_objectTop;
    public Image m_imageTargetTop;
    public Text m_textTargetTop;
    /// <summary>
    /// Caches the UIManager root size; a zero value counts as not cached, so it is read again.
    /// </summary>
    static Vector2 _rect = Vector2.zero;
    static Vector2 s_rect
    {
        get
        {
            if (_rect == Vector2.zero)
            {
                _rect = ((RectTransform)UIManager.instance.transform).sizeDelta;
            }
            return _rect;
        }
    }
    public List<GameObject> m_listObjectsTop;
    public List<Animator> m_listStartAnimtor;
    public float m_timeMove, m_timeScaleTop;
    ModelLevelMessage m_levelMessage
    {
        get
        {
            return ModelLevelManager.instance.getModelLevelMessage();
        }
    }

    public void init()
    {
        initObject();
        foreach (var v in m_listStartAnimtor)
        {
            v.Play(0);
        }
    }
    void initObject()
    {
        m_objectTips.SetActive(true);
        // The shared background is moved under this object and made the first sibling so it draws
        // behind the tips. It is sized to the full UI rect.
        GameRunUI.instance.m_objectBlackBackground.transform.SetParent(transform);
        GameRunUI.instance.m_objectBlackBackground.gameObject.SetActive(true);
        GameRunUI.instance.m_objectBlackBackground.transform.SetAsFirstSibling();
        RectTransform rectTransform = GameRunUI.instance.m_objectBlackBackground.transform as RectTransform;
        if (rectTransform != null)
        {
            rectTransform.sizeDelta = s_rect;
        }
        ImageUtil.SetSprite(m_imageTargetTop, LevelManager.instance.GetCurrentLevelData().m_enemySpriteName);
        ImageUtil.SetSprite(m_imageTargetTips, LevelManager.instance.GetCurrentLevelData().m_enemySpriteName);
        m_textTargetTips.text = LevelManager.instance.GetCurrentLevelData().m_target;
    }
    public void callback_showTops()
    {
        m_objectTips.SetActive(false);
        m_objectTop.SetActive(true);
        foreach (var v in m_listObjectsTop)
        {
            v.SetActive(false);
        }
        GameRunUI.instance.m_objectBlackBackground.gameObject.SetActive(false);
        // From() makes the icon start at the tips icon's position and travel to its own placed
        // position.
        m_imageTargetTop.rectTransform.DOMove(m_imageTargetTips.rectTransform.position, m_timeMove).From()
            .OnComplete(() =>
            {
                GameRunUI.instance.ShowEnemyNumInfo();
                m_objectTop.SetActive(false);
            });
    }
    public void changeUIShow(float point)
    {
        // Level types GameRun6, 10, 20 and 32, plus any type not listed, update the text.
        // GameRun26, GameRun28, cut_rope and elminate_all_enemy leave it unchanged.
        switch ((levelTypeInUI)m_levelMessage.levelType)
        {
            case levelTypeInUI.GameRun26:
            case levelTypeInUI.GameRun28:
                break;
            case levelTypeInUI.GameRun6:
            case levelTypeInUI.GameRun10:
            case levelTypeInUI.GameRun20:
            case levelTypeInUI.GameRun32:
                RefreshLeftAsPickup(point);
                break;
            case levelTypeInUI.cut_rope:
                break;
            case levelTypeInUI.elminate_all_enemy:
                break;
            default:
                RefreshLeftAsEndDistance(point, true);
                break;
        }
    }
    void RefreshLeftAsEndDistance(float point, bool calcStar)
    {
        RefreshTopFormat(point);
    }
    void RefreshLeftAsPickup(float point)
    {
        RefreshTopFormat(point);
    }
    void RefreshTopFormat(float xx)
    {
        int x = (int)xx;
        // With minNumber 90 and point 75.9, x is 75. That gives 15 seconds left, shown as 0 min 15
        // s, and 1 min 15 s elapsed. If x exceeds minNumber, the remaining values become negative.
        var time1 = new System.TimeSpan(0, 0, m_levelMessage.minNumber - x);
        var time2 = new System.TimeSpan(0, 0, x);
        // The placeholders map as follows: {0} is x, {1} to {3} are the three star conditions, {4}
        // is the remaining count, {5} and {6} are remaining minutes and seconds, and {7} and {8}
        // are elapsed minutes and seconds.
        object[] args = new object[]{x,
                m_levelMessage.getStartCondition(1),
                m_levelMessage.getStartCondition(2),
                m_levelMessage.getStartCondition(3),
                m_levelMessage.minNumber-x,
                time1.Minutes,
                time1.Seconds,
                time2.Minutes,
                time2.Seconds};
        m_textTargetTop.text = string.Format(m_levelMessage.Unit, args);
    }
    public void HideUIElements()
    {
        gameObject.SetActive(false);
    }
    public void GameFinish(float time)
    {
        Debug.Log("GameFinish");
        // The time is truncated to whole seconds. The second argument is true only for the gr game
        // type.
        GameOverMessage everymessage = ModelLevelManager.instance.gameOverAndGetReward((int)time
            , GameRunUI.instance.getType() == GameType.gr, true
            );
        GameRunUI.Hide();
        UIGameResult.Show(everymessage);
    }
    public void PlayGameEndAni()
    {
        // All game UI is hidden first, then this object alone is shown again with the tips panel
        // off.
        GameRunUI.instance.HideAllUI();
        gameObject.SetActive(true);
        m_objectTips.SetActive(false);

    }
}
