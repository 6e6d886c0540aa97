/*
 * Builds one shared, static list of the current level's skills, each computed from its companion's
 * skill and level, and keeps it current on item upgrades. Show activates the panel and sets up one
 * button per skill ID, hiding any spare buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRunSkillUI : MonoBehaviour
{

    static List<SkillV2> _listSkill;

    public static List<SkillV2> s_listSkill
    {
        get
        {
            // The list is assigned before initSkill runs because initSkill reads s_listSkill
            // itself; after assignment that read no longer re-enters this branch.
            if (_listSkill == null)
            {
                _listSkill = new List<SkillV2>();
                initSkill();
            }

            return _listSkill;
        }
    }


    public List<GameRunSkillButton> m_listSkillButton;

    public void OnEnable()
    {
        GameEventDispatcher.addListener("ItemUpgradeEvent", OnItemUpgrade);
    }
    public void OnDisable()
    {
        GameEventDispatcher.removeListener("ItemUpgradeEvent", OnItemUpgrade);
    }
    public void OnItemUpgrade(object sender, GameEvent evt)
    {
        initSkill();
    }
    static void initSkill()
    {


        s_listSkill.Clear();
        ModelLevelMessage modelMessage = ModelLevelManager.instance.getModelLevelMessage(ModelLevelManager.instance.CurLevelID);
        foreach (int itemID in modelMessage.getSkillIDs())
        {
            CompanionConfig compaion = CompanionManager.instance.getCompanionByItemID(itemID);
            // Levels are passed zero-based, so a level 3 companion uses index 2.
            s_listSkill.Add(AdditionManager.instance.CalcSKillAddition(compaion.skillID, GameHelper.getLevel(compaion) - 1));
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);

        init();
    }

    void init()
    {

        initSkill();
        Refresh();

    }

    void Refresh()
    {
        RefreshButton();
    }


    void RefreshButton()
    {
        List<int> itemIDs = ModelLevelManager.instance.getModelLevelMessage(ModelLevelManager.instance.CurLevelID).getSkillIDs();
        // Assumes at least as many buttons as skill IDs; button i gets ID i, matching s_listSkill
        // order.
        for (int i = 0; i < itemIDs.Count; i++)
        {
            m_listSkillButton[i].gameObject.SetActive(true);
            m_listSkillButton[i].init(itemIDs[i]);
        }

        // Buttons past the ID count are hidden so leftovers from a larger level do not stay
        // visible.
        for (int i = itemIDs.Count; i < m_listSkillButton.Count; i++)
        {
            m_listSkillButton[i].gameObject.SetActive(false);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
