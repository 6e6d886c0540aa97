/*
 * Shows a paid gift panel for one of several gift types and applies what the purchase grants. Show
 * opens the panel through the UI manager, then ShowPage stores the type and the caller's callback,
 * and RefreshPage picks the picture and button text. OnBuy starts payment under a tag per type
 * and, for ZJGift, first records item counts. OnBuyResult, on success, applies the type's item
 * changes, calls back with true and hides the panel, while OnClose calls back with false.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ZPStudio;

public class GiftUI : MonoBehaviour {

    /// <summary>
    /// Panel name used both to open and to hide this panel through the UI manager.
    /// </summary>
    const string Name = "GiftUI";
    /// <summary>
    /// Only Awake sets this, and Show reaches the panel only through it, so the most recently
    /// awakened GiftUI receives every Show call.
    /// </summary>
    static GiftUI instance;
    /// <summary>
    /// Chosen gift type, read by RefreshPage, OnBuy and OnBuyResult, so ShowPage must set it before
    /// any of them runs.
    /// </summary>
    GiftType mType;
    public Image texture;
    /// <summary>
    /// Caller's callback from Show, may be null; called with true after a successful purchase and
    /// with false on close, and kept until the next ShowPage replaces it.
    /// </summary>
    CallBack_Void_B callback;
    public GameObject rlClose;
    public GameObject rlFinger;
    public Text labBtn;

	public GiftUI()
	{
	}

    public static void Show(GiftType giftType, CallBack_Void_B callback = null, bool finger = false)
    {
        // ShowPage below goes through the static instance, which only Awake sets, so the panel
        // must have been awakened by the time this call returns.
        GameHelper.ShowPanelExpand(UIManager.instance, Name, 0);

        instance.ShowPage(giftType, callback, finger);
    }
    /// <summary>
    /// OnClose cancels pending Invoke calls to this method by its name string, so renaming it would
    /// break that cancellation.
    /// </summary>
    void ShowCloseBtn()
    {
        rlClose.SetActive(true);
    }

    void Awake()
    {
        instance = this;
    }

    void ShowPage(GiftType type, CallBack_Void_B callback, bool finger)
    {
        mType = type;
        this.callback = callback;
        // The finger hint shows when the data controller says so and otherwise follows the finger
        // argument; in effect the two are OR-ed.
        rlFinger.SetActive(DataController.instance.GetShowFingerInButton(false) ? true : finger);
        // The default button text is set first so that RefreshPage can override it for ZJGift.
        labBtn.text = UIUtil.getPushBuyBtnText();
        RefreshPage();
    }

    void RefreshPage()
    {
        switch(mType)
        {
            case GiftType.Pet:
                FillTexture("petgift");
                break;
            case GiftType.Prop:
                FillTexture("propgift");
                break;
            case GiftType.Rider:
                FillTexture("ridergift");
                break;
            case GiftType.Role:
                FillTexture("rolegift");
                break;
            // ZJGift loads the texture named riderGift, and its label depends on isZXJPackage: a
            // claimed text when it returns true, an open-now text when it returns false.
            case GiftType.ZJGift:
                FillTexture("riderGift");
                labBtn.text = CallsManager.instance.isZXJPackage()?"已领取":"立即拆开";
                break;
        }
    }

	void FillTexture(string textureName)
    {
		// The image is delivered through the OnLoadResResult callback rather than returned from
		// this call.
		FileUtil.getImg(textureName,new FileUtil.OnLoadResResult<Texture>(OnLoadResResult));
    }
	
    public void OnLoadResResult (Texture ret ,bool isNewVerResDirty = false){
		if (gameObject.activeSelf && ret!=null){
		}
	}
    public void OnBuy()
    {
		// The purchase intent is logged before payment starts, whatever the gift type.
		LogSender.SaveIntentPayInfo(PayReason.前方吃宝箱,-1,-1,-1,PayPos.进入捏脸界面,"");
        // pay
        switch (mType)
        {
            case GiftType.Pet:
                PaymentManager.instance.StartPayByTag(-1,"petgift",1, (CallBack_Void_BII)OnBuyResult);
                break;
            case GiftType.Prop:
                PaymentManager.instance.StartPayByTag(-1,"propgift",1, (CallBack_Void_BII)OnBuyResult);
                break;
            case GiftType.Rider:
                PaymentManager.instance.StartPayByTag(-1,"ridergift",1, (CallBack_Void_BII)OnBuyResult);
                break;
            case GiftType.Role:
                PaymentManager.instance.StartPayByTag(-1,"rolegift",1, (CallBack_Void_BII)OnBuyResult);
                break;
            case GiftType.ZJGift:
                // If isZXJPackage already reports true, no payment starts and the panel closes,
                // which also calls back with false.
                if (CallsManager.instance.isZXJPackage())
                {
                    OnClose();
                    return;
                }
                ChargeItem item = PaymentManager.instance.FindChargeItemByTag("ZJGift");
                // Each content item's count is recorded before paying, and the dictionary is
                // cleared first so no earlier purchase's counts remain; OnBuyResult compares
                // against this snapshot, and Dictionary.Add throws if the content lists the same
                // item id twice.
                m_coutZJ.Clear();
                foreach (ChargeItemContent citem in item.content)
                {
                    var bag = ItemManager.instance.GetItem(citem.itemId);
                    m_coutZJ.Add(citem.itemId, bag.Count);
                }
                PaymentManager.instance.StartPayByTag(-1,"ZJGift",1, (CallBack_Void_BII)OnBuyResult);
                break;
        }

    }
    /// <summary>
    /// Maps item id to its count before the ZJGift payment; only OnBuy fills it.
    /// </summary>
    Dictionary<int, int> m_coutZJ = new Dictionary<int, int>();
    public void OnBuyResult(bool result, int param1, int param2)
    {
        // On failure nothing happens here: no callback runs and the panel stays open.
        if (result)
        {
            // set items
            switch (mType)
            {
                case GiftType.Pet:
                    {
						int count = PetManager.SharedPetManager().PetCount;
                        // Pet items use consecutive ids from 31, so a PetCount of 3 touches ids
                        // 31, 32 and 33; each gets one copy if none is owned and is raised to its
                        // configured minimum level if below it.
                        for (int i = 0; i < count; ++i )
                        {
                            Item item = ItemManager.instance.GetItem(31 + i);
                            PetAttribute attr = PetManager.SharedPetManager().GetPetAttribute(item.itemId);
                            if(item.Count <= 0)
                                ItemManager.instance.AddItem(item.itemId, 1);
                            if (item.Level < attr.m_Config.minLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(item.itemId, attr.m_Config.minLevel);
                            }
                        }
                       
                    }
					break;
                case GiftType.Prop:
					// Prop changes no items here and goes straight on to the callback and hide
					// steps below.
					break;
                case GiftType.Rider:
                    {
                        int count = RiderManager.instance.RiderCount;
                        // The same grant-and-level pass as for pets, with rider ids starting at
                        // 930.
                        for (int i = 0; i < count; ++i)
                        {
                            Item item = ItemManager.instance.GetItem(930 + i);
                            Rider attr =RiderManager.instance.getRider(item.itemId);
                            if (item.Count <= 0)
                                ItemManager.instance.AddItem(item.itemId, 1);
                            if (item.Level < attr.minLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(item.itemId, attr.minLevel);
                            }
                        }
                    }
					break;
                case GiftType.Role:
                    {
                        int count = RoleManager.instance.getRoleCount();
                        // Role ids start at 100, so a role count of 4 covers ids 100 to 103.
                        for (int i = 0; i < count; ++i)
                        {
                            var item = ItemManager.instance.GetItem(100 + i);
                            RoleAttr attr = RoleManager.instance.getRoleAttr(item.itemId);
                            if (item.Count <= 0)
                                ItemManager.instance.AddItem(item.itemId, 1);
                            if (item.Level < attr.minLevel)
                            {
                                ItemManager.instance.UpgradeItemTo(item.itemId, attr.minLevel);
                            }
                        }
                    }
					break;
                case GiftType.ZJGift:
                    {
                        string rewardString = "恭喜你";
                        ChargeItem item1 = PaymentManager.instance.FindChargeItemByTag("ZJGift");
                        foreach (ChargeItemContent citem in item1.content)
                        {
                            var bag = ItemManager.instance.GetItem(citem.itemId);
                            // Only items whose count rose during payment are reported: a snapshot
                            // of 2 and a current count of 3 adds a line, while an unchanged 2 adds
                            // nothing.
                            if (bag.Count > m_coutZJ[citem.itemId])
                            {
                                // Items tagged role get the unlock wording and all others the
                                // obtained wording, one line each after the greeting.
                                if (bag.tag == "role")
                                {
                                    rewardString += "解锁" + bag.name + "\n";
                                }
                                else
                                {
                                    rewardString += "获得" + bag.name + "\n";
                                }
                            }
                        }
                        UIManager.instance.showAlertTip(rewardString);
                    }
                    break;
            }
            // callback
            if (callback != null)
            {
                // The caller is told of success before the panel is hidden.
                callback(true);
            }
            
            // hide panel
            UIManager.instance.HidePanel(Name,false);
        }
    }
    public void OnClose()
    {
        // Stops a delayed ShowCloseBtn call from showing the close button after the panel has
        // gone.
        CancelInvoke("ShowCloseBtn");
        // callback
        if (callback != null)
        {
            // Reports a close without a purchase; the callback is not cleared afterwards.
            callback(false);
        }

        // hide panel
        UIManager.instance.HidePanel(Name,false);
    }
}
