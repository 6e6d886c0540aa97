/*
 * Shows one item as a bottom-bar button. init looks the item up by id, and Refresh sets the off
 * marker, the equipped marker, the chosen background and the icon and name sprites. The off and
 * equipped markers depend on the item's tag and are read through the matching manager singleton.
 * Each click handler opens its own panel, on page 0 for items tagged "ballonpackage" and otherwise
 * on the page index from the item's config.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBottomButton : MonoBehaviour
{
    public Button m_button;
    public Image m_spriteItem;
    public Image m_labelItem;
    public GameObject m_objectOff;
    public GameObject m_objectEquiped;
    /// <summary>
    /// Sprite names for the button background when chosen and when not chosen.
    /// </summary>
    public string m_backgroundChoose = "item_bg2";
    public string m_backgroundChooseNot = "item_bg1";
    private Item m_item;
    private bool m_isChoose;
    public void init(int itemID, bool isChoose)
    {
        m_item = ItemManager.instance.GetItem(itemID);
        m_isChoose = isChoose;
        Refresh();
    }
    private void Refresh()
    {
        RefreshOff();
        RefreshEquiped();
        RefreshChoose();
        RefreshInfo();
    }
    private void RefreshInfo()
    {
        ImageUtil.SetSprite(m_spriteItem, m_item.spriteName);
        ImageUtil.SetSprite(m_labelItem, m_item.name);
    }
    private void RefreshChoose()
    {
        GameHelper.SetSpriteCustom(m_button, m_isChoose ? m_backgroundChoose : m_backgroundChooseNot);
    }
    private void RefreshEquiped()
    {
        // Only the equipment, hat and pet tags can show the equipped marker, and only when the
        // manager's current item id equals this item's id; backpacks and other tags always hide
        // it.
        switch (m_item.tag)
        {
            case "equipment":
                m_objectEquiped.SetActive(EquipmentManage.instance.getCurEquipmentItemID() == m_item.itemId);
                break;
            case "hat":
                m_objectEquiped.SetActive(HatManager.instance.getCurHatItemID() == m_item.itemId);
                break;
            case "pet":
                m_objectEquiped.SetActive(PetManager.instance.getCurPetItemID() == m_item.itemId);
                break;
            default:
                m_objectEquiped.SetActive(false);
                break;
        }
    }
    private void RefreshOff()
    {
        // Hats, backpacks and pets take the off marker from the off flag in their config,
        // equipment always hides it and any other tag always shows it. Each lookup expects the
        // item to have a config of that kind.
        switch (m_item.tag)
        {
            case "equipment":
                EquipmentConfig ec = EquipmentManage.instance.getEquipmentByItemID(m_item.itemId);
                m_objectOff.SetActive(false);
                break;
            case "hat":
                HatConfig hc = HatManager.instance.getHatConfigByItemID(m_item.itemId);
                m_objectOff.SetActive(hc.off);
                break;
            case "backpack":
                BackpackConfig bc = BackpackManager.instance.getBackpackConfigByItemID(m_item.itemId);
                m_objectOff.SetActive(bc.off);
                break;
            case "pet":
                PetConfig pc = PetManager.instance.getPetConfigByItemID(m_item.itemId);
                m_objectOff.SetActive(pc.off);
                break;
            default:
                m_objectOff.SetActive(true);
                break;
        }
    }
    public void OnClickEquipment()
    {
        // Any item not tagged "ballonpackage" must have an equipment config, whose index selects
        // the page to open.
        switch (m_item.tag)
        {
            case "ballonpackage":
                EquipmentUI.Show(0);
                break;
            default:
                EquipmentConfig ec = EquipmentManage.instance.getEquipmentByItemID(m_item.itemId);
                EquipmentUI.Show(ec.index);
                break;
        }
    }
    public void OnClickHat()
    {
        switch (m_item.tag)
        {
            case "ballonpackage":
                UIHat.Show(0);
                break;
            default:
                HatConfig hc = HatManager.instance.getHatConfigByItemID(m_item.itemId);
                UIHat.Show(hc.index);
                break;
        }
    }
    public void OnClickBackpack()
    {
        switch (m_item.tag)
        {
            case "ballonpackage":
                UIBackpack.Show(0);
                break;
            default:
                BackpackConfig bc = BackpackManager.instance.getBackpackConfigByItemID(m_item.itemId);
                UIBackpack.Show(bc.index);
                break;
        }
    }
    public void OnClickPet()
    {
        switch (m_item.tag)
        {
            case "ballonpackage":
                UIPet.Show(0);
                break;
            default:
                // Pets are looked up through their attribute object, and the page index comes from
                // its m_Config.
                PetAttribute fc = PetManager.instance.getPetAttributeByItemID(m_item.itemId);
                UIPet.Show(fc.m_Config.index);
                break;
        }
    }
}
