using UnityEngine;

/// <summary>
/// The chest a beaten boss leaves on the track (pool "Particle", Kind_Particle.Treasure). The
/// runner opens it by touch: the boss's rewards go into the inventory, the run scores 100, and the
/// chest goes back to its pool.
/// </summary>
public class BossTreasure : MonoBehaviour
{
    private BossRewardData[] m_rewards;
    private bool m_isOpened;

    public void SetBossReward(BossRewardData[] rewards)
    {
        m_rewards = rewards;
        m_isOpened = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (m_isOpened || !other.CompareTag("Player")) return;
        m_isOpened = true;
        if (m_rewards != null && ItemManager.instance != null)
        {
            for (int i = 0; i < m_rewards.Length; i++)
            {
                if (m_rewards[i] != null && m_rewards[i].count > 0)
                {
                    ItemManager.instance.AddItem(m_rewards[i].itemID, m_rewards[i].count);
                }
            }
        }
        m_rewards = null;
        DynamicData.RunScore += 100;
        LTPoolManager.Instance.Despawn(gameObject);
    }
}
