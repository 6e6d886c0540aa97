/*
 * Draws one level node on the level map and handles taps on it. Progress is the MODEL_LEVEL item
 * count and m_level is a zero-based index, so a node is unlocked when progress >= m_level and is
 * the current node when progress == m_level. For example, with progress 2, nodes 0 to 2 are
 * unlocked and node 2 gets the finger, the playing tween and the marker effect. init must run
 * first: it stores the level, format string, finger and offset, then calls Refresh, which rebuilds
 * every visual from that state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapItemUI : MonoBehaviour
{
    public UILevelStar m_star;

    public Image[] m_imageLevelType;
    int m_level = 0;
    string m_stringF = null;
    public Text m_textLevel;
    GameObject m_objectFinger;
    Vector3 m_vec3Offset = Vector3.zero;

    public Sprite m_openPointSprite;
    public Sprite m_closePointSprite;

    public Image[] m_point;

    public DOTweenAnimation m_animation;

    /// <summary>
    /// 关卡类型
    /// </summary>
    public Image m_levelTypeImage;

    /// <summary>
    /// 灯塔状态
    /// </summary>
    public Image m_pointStateImage;

    /// <summary>
    /// 当前进度灯塔特效
    /// </summary>
    public GameObject m_effextCurrentLevel;

    GameObject m_currentEffect;

    public Vector3 m_effectOffset = Vector3.zero;

    public string m_stringOpenPointName;
    public string m_stringClosePointName;

    public void init(int level, string stF, GameObject finger, Vector3 offset)
    {
        m_level = level;
        m_stringF = stF;
        m_objectFinger = finger;
        m_vec3Offset = offset;
        Refresh();
    }

    void Refresh()
    {
        RefreshLevel();
        RefreshStarF();
        RefreshFinger();
        RefreshPoint();
        RefreshAnimation();
        RefreshLevelTypeImage();
        RefreshPointStateImage();
        RefreshEffectTharMarkCurrentLevel();
    }

    void RefreshFinger()
    {
        // The finger object is shared and passed in by the caller, so only the current node moves
        // it under its first level-type image at the given local offset.
        if (ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count == m_level)
        {
            m_objectFinger.SetActive(true);
            m_objectFinger.transform.parent = m_imageLevelType[0].transform;
            m_objectFinger.transform.localPosition = m_vec3Offset;
        }
    }

    void RefreshStarF()
    {
        // The label shows the one-based level: with m_level 2 and a format of "{0}", the text is
        // "3".
        m_textLevel.text = string.Format(m_stringF, m_level+1);
    }

    void RefreshLevel()
    {
        for (int i = 0; i < m_imageLevelType.Length; i++)
            m_imageLevelType[i].color = isEnableClick() ? Color.white : Color.gray;
    }

    void RefreshPoint()
    {
        if (m_point.Length > 0)
        {
            if (isEnableClick())
            {
                for (int i = 0; i < m_point.Length; i++)
                {
                    m_point[i].sprite = m_openPointSprite;
                }
            }
            else
            {
                for (int i = 0; i < m_point.Length; i++)
                {
                    m_point[i].sprite = m_closePointSprite;
                }
            }
        }
    }

    void RefreshAnimation()
    {
        // Falls back to a DOTweenAnimation on the same object when none is assigned; with neither,
        // the animation step is skipped.
        if(m_animation == null)
        {
            m_animation = GetComponent<DOTweenAnimation>();
        }
        if(m_animation != null)
        {
            if (ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count == m_level)
            {
                m_animation.DOPlay();
            }
            else
            {
                m_animation.DOPause();
            }
        }
    }

    void RefreshLevelTypeImage()
    {
        // The sprite name is looked up by the one-based level id.
        ImageUtil.SetSprite(m_levelTypeImage, ModelLevelUIController.ModelLevelImpl.GetLevelTypeSpriteName(m_level +1));
    }

    void RefreshPointStateImage()
    {
        if (isEnableClick())
        {
            ImageUtil.SetSprite(m_pointStateImage, m_stringOpenPointName);
        }
        else
        {
            ImageUtil.SetSprite(m_pointStateImage, m_stringClosePointName);
        }
    }

    void RefreshEffectTharMarkCurrentLevel()
    {
        if(ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count == m_level)
        {
            // The null check stops repeated refreshes from spawning a second effect while the node
            // stays current.
            if(m_currentEffect == null)
            {
                m_currentEffect = Instantiate(m_effextCurrentLevel) ;
                // Putting the copy on the UI layer and parenting it to this node at the offset
                // makes it follow the node.
                m_currentEffect.layer = LayerMask.NameToLayer("UI");
                m_currentEffect.transform.parent = this.transform;
                m_currentEffect.transform.localPosition = Vector3.zero + m_effectOffset;
                m_currentEffect.SetActive(true);
            }
        }
        else
        {
            if(m_currentEffect != null)
            {
                Destroy(m_currentEffect);
            }
        }
    }

    bool isEnableClick()
    {
        // Progress equal to m_level counts as unlocked, so the next level to play is clickable
        // along with every cleared one.
        return ItemManager.instance.GetItem(ItemID.MODEL_LEVEL).Count >= m_level;
    }

    public void OnClickStartGame()
    {
        if (isEnableClick())
        {
            // CurLevelID is one-based, hence m_level + 1, and it is set before the calls that
            // follow.
            ModelLevelManager.instance.CurLevelID = m_level + 1;
            LevelMapUI.instance.ClickStart();
            ModelLevelUIController.ModelLevelImpl.ShowLevelInfoPanel(m_level + 1);
        }
        else
        {
            UIManager.instance.showAlertTip("关卡尚未解锁");
        }
    }
}
