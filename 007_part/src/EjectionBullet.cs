/*
 * A bullet moved by its Rigidbody. Each Logic tick adds a constant downward force. It bounces off
 * ground that has no BoxCollider, and it is destroyed after liftDuration seconds, on hitting an
 * obstacle, or after damaging an enemy.
 */
using UnityEngine;

/// <summary>
/// 忍者子弹( 抛物线 )
/// </summary>
public class EjectionBullet : Bullet
{
    /// <summary>
    /// 本地引用
    /// </summary>
    Rigidbody mRigidbody = null;
    /// <summary>
    /// 当前计时
    /// </summary>
    float curDuration = 0.0f;

    /// <summary>
    /// 弹射持续时间
    /// </summary>
    public float liftDuration = 5.0f;

    public override void OnSpawned()
    {
        base.OnSpawned();
        mRigidbody = gameObject.GetComponent<Rigidbody>();
        // The timer resets on every spawn, so a reused object gets a full liftDuration.
        curDuration = 0.0f;
    }

    protected override void Logic()
    {
        base.Logic();
        // Adds a downward force on top of any Rigidbody gravity; with the default ForceMode.Force,
        // the resulting acceleration depends on mass.
        mRigidbody.AddForce(0.0f, -9.8f, 0.0f);
        curDuration += Time.deltaTime;
        if (curDuration >= liftDuration)
        {
            DestorySelf();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerManager.Instance.GroundLayer)
        {    
            // Flipping the vertical velocity makes a bounce; ground with a BoxCollider leaves the
            // velocity unchanged.
            if (other.gameObject.GetComponent<BoxCollider>() == null)
                mRigidbody.velocity = new Vector3( mRigidbody.velocity.x, -mRigidbody.velocity.y, mRigidbody.velocity.z);
        }
        else if (other.gameObject.layer == LayerManager.Instance.ObstacleLayer)
        {
            DestorySelf();
        }
        else if (other.gameObject.layer == LayerManager.Instance.EnemyLayer)
        {
            PlayDestoryClip();
            AttackObject(other.gameObject.GetComponent<EnemyBase>());
            DestorySelf();
        }
    }
}
