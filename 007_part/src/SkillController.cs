/*
 * Applies the effect of a used item through a lazily created shared SkillController. The item id
 * selects its skill data, the role's prop time bonus lengthens the skill's duration, and the item
 * type decides which game system receives that duration.
 */
using UnityEngine;

public class SkillController
{
    static SkillController instance;

    public static SkillController Instance
    {
        get
        {
            if (null == instance)
            {
                instance = new SkillController();
            }
            return instance;
        }
    }

    public bool canUseSkill = false;

    //*使用道具--根据道具ID获取对应技能
    public void UseSkillData(ItemIDCustom itemId)
    {
        // If no skill data exists for the id, the method returns and no effect runs.
        SkillData skillData = SkillManager.instance.GetSkillDataByItemID((int)itemId);
        if (null == skillData)
            return;

        // The bonus is added to the base duration: m_duration 5 and CurrentPropTimeAdd 2 give 7.
        float timeAdd = RoleManager.instance.GetCurrentRoleAttrs().CurrentPropTimeAdd;
        switch (itemId)
        {
            case ItemIDCustom.LifeIron://无坚不摧.冲撞敌方车队【*示例】
                PlayerControl.Instance.skillControl.EquipItemShield(skillData.m_duration + timeAdd);
                break;
            case ItemIDCustom.LifeAttackGaint://击倒对方
                BulletCreateUtils.Instance.DoubleDamageTime = skillData.m_duration + timeAdd;
                GameRunUI.instance.PlayEffectThatGetProp();
                GameRunUI.instance.ShowDoubleAttackTip();
                // Hides the double attack tip after the same span that was just stored in
                // DoubleDamageTime.
                BackgroundWorker.Instance.Play(BulletCreateUtils.Instance.DoubleDamageTime, delegate()
                    {
                        GameRunUI.instance.HideDoubleAttackTip();
                    });
                break;
            default:
                break;
        }
    }
}
