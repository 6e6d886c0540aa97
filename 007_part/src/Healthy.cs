using UnityEngine;

/// <summary>
/// A runner's health. A hit takes one point and leaves the runner invincible for a while, its
/// model flashing; the player's health reaching 0 raises "CHARACTER_DIE_EVT", and every change
/// of it is shown on the run's UI.
/// </summary>
public class Healthy : MonoBehaviour
{
    public const string DieEventName = "CHARACTER_DIE_EVT";

    /// <summary>
    /// The player's health.
    /// </summary>
    public static Healthy instance;

    public int MaxHealthyValue = 3;
    public float flashInterval = 0.1f;

    [HideInInspector]
    public SkinnedMeshRenderer[] renders;

    private int m_healthyValue;
    private float m_invincibleTime;
    private bool m_isFlash;
    private float m_flashTime;
    private bool m_isRenderShow = true;
    private Character m_character;

    public int HealthyValue
    {
        get { return m_healthyValue; }
        set
        {
            bool wasAlive = m_healthyValue > 0;
            m_healthyValue = value;
            OnHealthyChange();
            if (wasAlive && m_healthyValue <= 0)
            {
                if (this == instance)
                {
                    GameEventDispatcher.dispatcherEvent(this, new GameEvent(DieEventName));
                }
            }
        }
    }

    void Awake()
    {
        instance = this;
        m_character = GetComponentInParent<Character>();
        m_healthyValue = MaxHealthyValue;
    }

    /// <summary>
    /// hp below 0 starts at full health.
    /// </summary>
    public void Init(int hp)
    {
        m_healthyValue = hp < 0 ? MaxHealthyValue : hp;
        m_invincibleTime = 0;
        SetCharacterInvincible(false);
        ResetFlash();
        OnHealthyChange();
    }

    /// <summary>
    /// Takes one point unless the runner is invincible or already dead; a survived hit leaves it
    /// invincible for invincibleTime seconds. Returns whether the hit counted.
    /// </summary>
    public bool HasHit(float invincibleTime)
    {
        if (m_invincibleTime > 0 || m_healthyValue <= 0)
        {
            return false;
        }
        HealthyValue = m_healthyValue - 1;
        if (m_healthyValue > 0)
        {
            SetInvincible(invincibleTime, true);
        }
        return true;
    }

    public void SetInvincible(float time, bool isFlash)
    {
        m_invincibleTime = time;
        m_isFlash = isFlash;
        m_flashTime = 0;
        SetCharacterInvincible(time > 0);
        if (!isFlash)
        {
            ShowRenders(true);
        }
    }

    public void SetDead(DeathType deathType)
    {
        m_invincibleTime = 0;
        SetCharacterInvincible(false);
        ResetFlash();
        HealthyValue = 0;
    }

    public void Resurrection()
    {
        m_invincibleTime = 0;
        SetCharacterInvincible(false);
        ResetFlash();
        m_healthyValue = MaxHealthyValue;
        OnHealthyChange();
    }

    /// <summary>
    /// Stops the flashing and shows the model again.
    /// </summary>
    public void ResetFlash()
    {
        m_isFlash = false;
        m_flashTime = 0;
        ShowRenders(true);
    }

    void Update()
    {
        if (m_invincibleTime <= 0)
        {
            return;
        }
        m_invincibleTime -= Time.deltaTime;
        if (m_invincibleTime <= 0)
        {
            m_invincibleTime = 0;
            SetCharacterInvincible(false);
            ResetFlash();
            return;
        }
        if (m_isFlash)
        {
            m_flashTime += Time.deltaTime;
            if (m_flashTime >= flashInterval)
            {
                m_flashTime = 0;
                ShowRenders(!m_isRenderShow);
            }
        }
    }

    private void SetCharacterInvincible(bool isInvincible)
    {
        if (m_character != null)
        {
            m_character.isInvicinble = isInvincible;
        }
    }

    private void ShowRenders(bool isShow)
    {
        m_isRenderShow = isShow;
        if (renders == null)
        {
            return;
        }
        for (int i = 0; i < renders.Length; i++)
        {
            if (renders[i] != null)
            {
                renders[i].enabled = isShow;
            }
        }
    }

    private void OnHealthyChange()
    {
        if (this == instance && LTUIInterface.instance != null)
        {
            LTUIInterface.instance.OnPlayerHurt(m_healthyValue);
        }
    }
}
