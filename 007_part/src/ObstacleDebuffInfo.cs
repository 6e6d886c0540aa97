using System;

/// <summary>
/// The hold an obstacle's debuff keeps on a runner: while it lasts, its value climbs toward its
/// maximum; once its time is up, the value drains to its minimum and the debuff ends.
/// </summary>
[Serializable]
public class ObstacleDebuffInfo
{
    public bool isDebuff;
    public ObstacleComponentDebuffVO debuff;
    public float lifeTime;
    public float value;

    private CharacterControl m_character;

    public void Init(bool isDebuff)
    {
        this.isDebuff = isDebuff;
        lifeTime = debuff != null ? debuff.debuffLifeTime : 0;
        value = debuff != null ? debuff.debuffCurr : 0;
    }

    public void SetCharacterControl(CharacterControl character)
    {
        m_character = character;
    }

    public void Update(float deltaTime)
    {
        if (!isDebuff || debuff == null || m_character == null)
        {
            return;
        }
        if (lifeTime > 0)
        {
            lifeTime -= deltaTime;
            value = Math.Min(debuff.debuffMax, value + debuff.debuffAddSpeed * deltaTime);
        }
        else
        {
            value = Math.Max(debuff.debuffMin, value - debuff.debuffRemoveSpeed * deltaTime);
            if (value <= debuff.debuffMin)
            {
                isDebuff = false;
            }
        }
    }
}
