/*
 * Keeps a count label and an icon in step with one item. While enabled, it listens for
 * ItemCountChangeEvent and refreshes only when the event's itemId matches m_itmeID. It also
 * refreshes when enabled and when init is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListener : MonoBehaviour
{
    public Text m_labelNumber;
    public Image m_image;

    public ItemIDCustom m_itmeID;

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        Refresh();
    }

    public void init(ItemIDCustom id, Text label)
    {
        m_itmeID = id;
        m_labelNumber = label;
        Refresh();
    }

    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
    }

    public void OnItemCountChangeEvent(object sender, GameEvent evt)
    {
        // The cast assumes every event sent under this name is an ItemCountChangeEvent.
        ItemCountChangeEvent recvEvt = (ItemCountChangeEvent)evt;
        if (recvEvt.itemId == m_itmeID)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        if (m_labelNumber != null)
            m_labelNumber.text = ItemManager.instance.GetItem(m_itmeID).Count.ToString();

        if (m_image != null)
        {
            // Both lookups go through ItemManager.instance, and the icon lookup passes the id as
            // an int.
            Item item = ItemManager.instance.GetItem((int)m_itmeID);
            ImageUtil.SetSprite(m_image, item.spriteName);
        }
    }
}

public class ModelInfoItem
{
    public GameObject defaultObj = null;
    public GameObject modelObj = null;
    public Animator modelAnim = null;
    public GameObject model = null;
}

public class PayPrice
{
    public PayType payType;
    public int itemId;
    public int payNum;
    public int lessBuyNum;
    public string payTag;
}
