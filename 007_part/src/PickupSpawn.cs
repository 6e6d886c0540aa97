using System;
using UnityEngine;

/// <summary>
/// A pooled pickup (coin and the like) in the "PickUp" pool. Init makes it collectable; the runner
/// collects it by touch, or by the fly-in of coinFlyEffect when it drops from an enemy or the
/// runner's magnet pulls it. Collected or put away, it tells the callback given to Init and goes
/// back to its pool.
/// </summary>
public class PickupSpawn : SpawnBase
{
    public PickUpType pickUpType = PickUpType.ROAD_COIN_1;
    public int score = 5;
    public CoinFlyEffect coinFlyEffect = new CoinFlyEffect();

    private bool m_canGet;
    private bool m_isGot;
    private Action<PickupSpawn> m_onDestroy;

    public void Init(bool canGet, Action<PickupSpawn> onDestroy = null)
    {
        m_canGet = canGet;
        m_isGot = false;
        m_onDestroy = onDestroy;
        coinFlyEffect.SetCoinFlyEffect(transform, this);
        coinFlyEffect.Reset();
        Collider box = GetComponent<Collider>();
        if (box != null)
        {
            box.enabled = canGet;
        }
    }

    void Update()
    {
        if (!m_isGot)
        {
            if (m_canGet && !coinFlyEffect.ShowEffect() && IsPulledByMagnet())
            {
                coinFlyEffect.ShowCoinEffect(transform.position);
            }
            coinFlyEffect.Logic();
        }
    }

    /// <summary>
    /// While the runner's magnet is on, a pickup within 15 units of it flies to it.
    /// </summary>
    private bool IsPulledByMagnet()
    {
        PlayerControl player = PlayerControl.Instance;
        return player != null && player.flags != null && player.flags.isMagnet
            && Vector3.Distance(transform.position, player.trans.position) < 15;
    }

    void OnTriggerEnter(Collider other)
    {
        if (m_canGet && other.CompareTag("Player"))
        {
            OnContackPlayer();
        }
    }

    public void OnContackPlayer()
    {
        if (m_isGot) return;
        m_isGot = true;
        if (pickUpType == PickUpType.ROAD_COIN_1 && LTUIInterface.instance != null)
        {
            LTUIInterface.instance.AddPlayerSingleRoundCurrency(ItemID.COIN, 1);
        }
        if (MusicManager.instance != null)
        {
            MusicManager.instance.PlayCoin();
        }
        DynamicData.RunScore += score;
        DestroySelf();
    }

    public void DestroySelf()
    {
        m_canGet = false;
        coinFlyEffect.Reset();
        Action<PickupSpawn> onDestroy = m_onDestroy;
        m_onDestroy = null;
        if (onDestroy != null)
        {
            onDestroy(this);
        }
        if (LTPoolManager.Instance != null && GetComponent<LTPoolComponent>() != null)
        {
            LTPoolManager.Instance.Despawn(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
