/*
 * Drives the store panel with two tabs, the shop list from StoreManager and the remaining gifts
 * from GiftManager, plus a penny gift button. Show displays the panel through UIManager, sets its
 * depth, then init subscribes to item count changes and rebuilds every section. Rows in both lists
 * are laid out top to bottom from a template row at fixed vertical steps, and the scroll content
 * height is sized to match. Tabs switch by scaling panels, not by toggling them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoreUI : MonoBehaviour 
{
	private const string c_name = "StorePanel";
	public static StoreUI instance;

	public Transform m_scrollContent;
	public Transform m_giftScrollContent;

	public GameObject m_itemPanel;
	public GameObject m_giftPanel;
	public GameObject m_pennyGiftButton;
    private const PayPosCustom m_payPos = PayPosCustom.pcPanel_storePanel;
	private int m_index;
	public List<StoreItemUI> m_listStoreItem;

    public StoreGiftItemUI m_giftStoreItem;
    public List<StoreGiftItemUI> m_giftStoreItemList;
    public GameObject m_leftGiftNum;
    public Text m_leftGiftNumText;

    public int m_width;
    public int m_height;
    public float m_intervalX;
    public float m_intervalY;
    public float m_intervalYGift;

    public float m_uidepth = -30000.0f;

    private Vector3 m_vec3First = Vector3.zero;
    private Vector3 m_giftStoreItemPos = Vector3.zero;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Uses the static instance set in Awake, so the panel object must have awoken before the first
    /// Show.
    /// </summary>
    public static void Show()
    {
        GameHelper.ShowPanelExpand(UIManager.instance, c_name, 0);
        GameHelper.MovePanelZ(UIManager.instance, c_name, instance.m_uidepth);
        instance.init();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(c_name, true);
    }

    /// <summary>
    /// Removes the listener that init adds on each Show; Hide alone leaves it registered, so
    /// closing goes through here.
    /// </summary>
    public void OnClose()
    {
        GameEventDispatcher.removeListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        Hide();
    }

    private void init()
    {
        GameEventDispatcher.addListener("ItemCountChangeEvent", OnItemCountChangeEvent);
        m_index = 0;
        Refresh();

        // Each Show opens on the shop tab.
        OnClickItemPanelButton();
    }

    private void OnItemCountChangeEvent(object sender, GameEvent ge)
    {
        ItemCountChangeEvent _evt = ge as ItemCountChangeEvent;
        
        // Only changes to the penny gift item refresh the button; other item changes are ignored
        // here.
        if (_evt.itemId == ItemID.PennyGift)
        {
            RefreshPennyGiftButton();
        }
    }

	private void Refresh()
	{
        RefreshStoreItem();
        RefreshGiftPanel();
		RefreshPennyGiftButton();
	}

    private void RefreshStoreItem()
    {
        m_itemPanel.SetActive(true);
        if (m_vec3First == Vector3.zero)
        {
            m_vec3First = m_listStoreItem[0].transform.localPosition;
        }
        int _count = getCount();
        Vector3 _scrollSize = Vector3.zero;
        _scrollSize.x = m_scrollContent.GetComponent<RectTransform>().rect.width;
        // With a negative m_intervalY, rows going downward, the height comes out positive: -(-120)
        // * 5 items = 600.
        _scrollSize.y = -m_intervalY * _count;
        m_scrollContent.GetComponent<RectTransform>().sizeDelta = _scrollSize;

        for (int i = 0; i < _count; i++)
        {
            // Rows are reused across refreshes; a missing row is cloned from the first one and
            // given its parent, scale and rotation.
            if (m_listStoreItem.Count < i + 1)
            {
                StoreItemUI _storeItem = Instantiate(m_listStoreItem[0]);
                m_listStoreItem.Add(_storeItem);
                _storeItem.transform.parent = m_listStoreItem[0].transform.parent;
                _storeItem.transform.localScale = m_listStoreItem[0].transform.localScale;
                _storeItem.transform.localRotation = m_listStoreItem[0].transform.localRotation;
            }
            m_listStoreItem[i].gameObject.SetActive(true);
            // Row i sits i steps from the first row: with the first at y 0 and step -120, row 2
            // lands at -240.
            m_listStoreItem[i].transform.localPosition = new Vector3(
                m_listStoreItem[0].transform.localPosition.x,
                m_listStoreItem[0].transform.localPosition.y + i * m_intervalY,
                0);
            m_listStoreItem[i].BindItem(StoreManager.instance.getStoreItemByIndex(i));
        }
    }

    private void RefreshGiftPanel()
    {
        m_giftPanel.SetActive(true);
        m_giftStoreItem.gameObject.SetActive(false);

        // Every clone from the last refresh is destroyed and the list emptied, so each refresh
        // builds all gift rows anew from the hidden template.
        for (int i = 0; i < m_giftStoreItemList.Count; ++i)
        {
            GameObject _giftStoreItem = m_giftStoreItemList[i].gameObject;
            Destroy(_giftStoreItem);
        }

        m_giftStoreItemList.Clear();

        if (m_giftStoreItemPos == Vector3.zero)
        {
            m_giftStoreItemPos = m_giftStoreItem.transform.localPosition;
        }

        List<GiftData> _leftGiftDatas = GiftManager.instance.GetLeftGiftData();
        int _giftCount = _leftGiftDatas.Count;
        Vector3 _scrollSize = Vector3.zero;
        _scrollSize.x = m_giftScrollContent.GetComponent<RectTransform>().rect.width;
        _scrollSize.y = -m_intervalYGift * _giftCount;
        m_giftScrollContent.GetComponent<RectTransform>().sizeDelta = _scrollSize;

        for (int i = 0; i < _giftCount; i++)
        {
            if (m_giftStoreItemList.Count < i + 1)
            {
                StoreGiftItemUI _storeItem = Instantiate(m_giftStoreItem);
                m_giftStoreItemList.Add(_storeItem);
                _storeItem.transform.parent = m_giftStoreItem.transform.parent;
                _storeItem.transform.localScale = m_giftStoreItem.transform.localScale;
                _storeItem.transform.localRotation = m_giftStoreItem.transform.localRotation;
            }
            m_giftStoreItemList[i].gameObject.SetActive(true);
            m_giftStoreItemList[i].transform.localPosition = new Vector3(
                m_giftStoreItem.transform.localPosition.x,
                m_giftStoreItem.transform.localPosition.y + i * m_intervalYGift,
                0);

            m_giftStoreItemList[i].BindItem(_leftGiftDatas[i]);
        }

        // The badge shows the number of gifts left and is hidden when none remain.
        if (_giftCount <= 0)
        {
            m_leftGiftNum.SetActive(false);
        }
        else
        {
            m_leftGiftNum.SetActive(true);
            m_leftGiftNumText.text = _giftCount.ToString();
        }
    }

    private void RefreshPennyGiftButton()
    {
        // The button is hidden once the item behind the penny gift data has a count above zero and
        // shown otherwise.
        if (GiftManager.instance.GetGiftData((int)ItemID.PennyGift).Iitem.Count > 0)
        {
            m_pennyGiftButton.SetActive(false);
        }
        else
        {
            m_pennyGiftButton.SetActive(true);
        }
    }

    int getCount()
    {
        return StoreManager.instance.getCount();
    }

    /// <summary>
    /// Pages needed for width*height rows per page, rounded up: 10 rows at 3 by 2 gives 10/6 = 1
    /// plus 1 for the remainder, so 2.
    /// </summary>
    int getCountPosition()
    {
        int _position = getCount() / (m_width * m_height);
        if (getCount() % (m_width * m_height) != 0)
        {
            _position++;
        }
        return _position;
    }

    /// <summary>
    /// Both panels stay active; a zero scale hides the other tab while keeping its content built.
    /// </summary>
    public void OnClickItemPanelButton()
    {
        m_giftPanel.transform.localScale = Vector3.zero;
        m_itemPanel.transform.localScale = Vector3.one;
    }

    public void OnClickGiftPanelButton()
    {
        m_giftPanel.transform.localScale = Vector3.one;
        m_itemPanel.transform.localScale = Vector3.zero;
    }

    public void OnClickPennyGift()
    {
        // Logs the jump from the store page before opening the penny gift panel.
        AldeniaManager.instance.logSender.SendPageLog(true, "商店界面", "小额礼包界面", "");
        // Opens with the penny gift pay position, not the store's own m_payPos.
        PennyGiftPanel.Show(PayPosCustom.pcPanel_pennyGift);
    }
}
