/*
 * Opens a panel for a pet item, shows its model and name, and sets the static IsInSummon flag;
 * OnAnimOver then notifies the game UI, clears the flag and hides the panel.
 */
using Howin;
using UILib;
using UnityEngine;
using UnityEngine.UI;

public class PetSummonPanel : MonoBehaviour
{
    private const string m_name = "YPetSummonPanel";
    public static bool IsInSummon = false;
    public UIModelHelper m_modelHelper;
    public Text m_petNameText;
    public static PetSummonPanel instance;

    private void Awake()
    {
        PetSummonPanel.instance = this;
    }

    public static void Show(int itemID)
    {
        GameHelper.ShowPanelExpand(UIManager.instance, "YPetSummonPanel", 0);
        PetSummonPanel.IsInSummon = true;
        // instance is only set in Awake, so the panel must have woken by this call.
        PetSummonPanel.instance.init(itemID);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel("YPetSummonPanel", false);
    }

    private void init(int itemID)
    {
        this.m_modelHelper.init(itemID, false);
        PetData petData = PetManagerY.instance.GetPetData(itemID);
        // petData is used without a null check.
        this.m_petNameText.text = petData.m_name;
    }

    public void OnAnimOver()
    {
        GameRunUI.instance.OnPetSummoned();
        PetSummonPanel.IsInSummon = false;
        PetSummonPanel.Hide();
    }
}
