using UnityEngine;
using UnityEngine.UI;
public class UIMainBottomButton : MonoBehaviour
{
    public Image m_spriteItem;
    public Sprite m_spriteNameUnequiped;
    public Sprite m_spriteNameEquiped;
    public Button m_button;
    /// <summary>
    /// Set only by init, so getData returns null and Refresh would throw until init has run.
    /// </summary>
    private UIMainBottomButtonData m_data;
    public GameObject m_objectNormalUpgrade;
    public Animator m_animator;
    public GameObject m_objectTips;
    public GameObject m_objectFlag;

    /// <summary>
    /// The callback must return non-null data, because Refresh reads its type at once; the flag
    /// starts hidden and only setFlags shows it again.
    /// </summary>
    public void init (Callback_UIMainBottomButtonDta_V callback)
    {
        m_data = callback ();
        m_objectFlag.SetActive (false);
        Refresh ();
    }

    public void setFlags (DealReason type)
    {
        // The flag is turned on before the switch, but the default branch hides it again, so any
        // reason other than the two flag values leaves flag and tips both hidden.
        m_objectFlag.SetActive (true);
        switch (type) {
        case DealReason.FreeFlag: {
                m_objectTips.SetActive (false);
                m_objectFlag.SetActive (true);
            }
            break;
        case DealReason.NoticeMeFlag: {
                m_objectTips.SetActive (true);
                // Restarts state 0 of the default layer on each call, so the tips animation
                // replays whenever this reason is set again.
                m_animator.Play (0);
                m_objectFlag.SetActive (true);
            }
            break;
        default: {
                m_objectTips.SetActive (false);
                m_objectFlag.SetActive (false);
            }
            break;
        }
    }

    public UIMainBottomButtonData getData ()
    {
        return m_data;
    }

    private void Refresh ()
    {
        // Only Equiped uses the equipped sprite, and Upgrade and any unlisted type show the
        // upgrade marker. Every branch hides the tips, clearing a tip shown earlier by setFlags.
        switch (m_data.type) {
        case UIMainBottomButtonType.Equiped:
            GameHelper.SetSpriteCustom (m_button, m_spriteNameEquiped);
            m_objectNormalUpgrade.SetActive (false);
            m_objectTips.SetActive (false);
            break;
        case UIMainBottomButtonType.Unequiped:
            GameHelper.SetSpriteCustom (m_button, m_spriteNameUnequiped);
            m_objectTips.SetActive (false);
            m_objectNormalUpgrade.SetActive (false);
            break;
        case UIMainBottomButtonType.Upgrade:
            GameHelper.SetSpriteCustom (m_button, m_spriteNameUnequiped);
            m_objectTips.SetActive (false);
            m_objectNormalUpgrade.SetActive (true);
            break;
        default:
            GameHelper.SetSpriteCustom (m_button, m_spriteNameUnequiped);
            m_objectNormalUpgrade.SetActive (true);
            m_objectTips.SetActive (false);
            break;
        }
        RefreshInfo ();
    }

    private void RefreshInfo ()
    {
        // With no item the icon object is hidden, so spriteName is read only when an item exists.
        if (m_data.item == null) {
            m_spriteItem.gameObject.SetActive (false);
        }
        else {
            m_spriteItem.gameObject.SetActive (true);
            ImageUtil.SetSprite (m_spriteItem, m_data.item.spriteName);
        }
    }

}
