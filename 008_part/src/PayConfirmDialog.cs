/*
 * Asks whether to buy more of an item the player is short of. It shows the item's sprite, with a
 * diamond message for diamonds and a coin message for any other item. Confirm hides the panel,
 * then calls the listener's OnConfirm. Close hides it and calls OnCancel. The panel opens 500
 * above the current top depth.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayConfirmDialog : MonoBehaviour
{
    private const string Name = "PayConfirmDialog";
    private static PayConfirmDialog instance;

    public Image spLogo; 
    public Text labMessage;

    private OnConfirmPaymentListener callback;
    private  ItemID itemId;
    private  int nums;

    public static void Show(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, Name, LTUIInterface.instance.GetTopDepth()+500);
        instance.ShowPage(itemId, nums, callback);
    }

    void Awake()
    {
        instance = this;
    }

    private void ShowPage(ItemID itemId, int nums, OnConfirmPaymentListener callback)
    {
        this.itemId = itemId;
        this.nums = nums;
        this.callback = callback;
        
        Refresh();
    }

    private void Refresh()
    {
        ImageUtil.SetSprite(spLogo, ItemManager.instance.GetItem(itemId).spriteName);
        if (itemId == ItemID.Diamond)
        {
            labMessage.text = "钻石不足，是否立即购买?";
        }         
        else
        {
            labMessage.text = "金币不足，是否立即购买?";
        }
    }

    /// <summary>
    /// The confirm path passes true, so ClosePage only hides the panel and the listener receives
    /// OnConfirm here instead of OnCancel.
    /// </summary>
    public void OnConfirm()
    {
        ClosePage(true);
        if (callback != null)
        {
            callback.OnConfirm();
        }
    }

    public void OnClose()
    {
        ClosePage(false);
    }

    private void ClosePage(bool result)
    {
        UIManager.instance.HidePanel(Name);
        // A null listener is allowed; the panel still hides.
        if (result == false && callback != null)
        {
            callback.OnCancel();
        }
    }
}
