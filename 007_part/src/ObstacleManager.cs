/*
 * Routes the trigger contacts of this object by tag: obstacles and bomb blasts either cost health
 * or, while the shield flag is set, are switched off for 50 points. Springboards make the boat
 * jump and start the camera speed effect, and mines and waterfalls only shake the camera. The
 * shield flag is read from GameControl's player flags, cached in Start, so a trigger arriving
 * before Start has run would find them null. Awake publishes the component through the static
 * instance field.
 */
using UnityEngine;
using ZPStudio;

public class ObstacleManager : MonoBehaviour
{
    public GameObject boatCtrl;
    public CameraEffect cameraEffect;
    public GameObject shipControl;
    public static ObstacleManager instance;
    public Healthy healthy;
    public GameObject SmokePrefab;
    public Transform magnetTarget;
    private PlayerFlags playerFlags;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        playerFlags = GameControl.instance.playerFlags;
    }
    
    private GameObject hitObj;

    private void OnTriggerEnter(Collider hit)
    {
        // Kept in a field so the branches below and the shield path can reach the collided object.
        hitObj = hit.gameObject;
        if (hitObj.CompareTag("Obstacle"))
        {
            OnTriggerObstacle(hitObj);
        }
        else if (hitObj.CompareTag("Springboard")) // 弹板
        {
            // SendMessage calls a method named Jump on any component of boatCtrl, passing the
            // string argument.
            boatCtrl.SendMessage("Jump", "jump");
            CameraFollowSc.self.StartSpeedEffect(1.0f);
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Bomb_Trigger")) // 地雷
        {
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Bomb")) // 是否炸出“火焰”
        {
            ZPStudio.Logger.Info("被炸到");
            // Without shield a blast costs 1.5 health, the same amount as an ordinary obstacle.
            if (!playerFlags.isShield)
            {
                healthy.HasHit(1.5f);
                CameraFollowSc.self.EnabledPingPong = true;
            }
            else
            { // 护盾吃爆炸
                DisableObstacleWithSmoke(hit.gameObject);
                DynamicData.RunScore += 50;
            }
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        else if (hitObj.CompareTag("Waterfall")) // 碰撞瀑布
        {
            cameraEffect.CamEffect();
        }
    }

    /// <summary>
    /// 障碍碰撞处理（无护盾时受伤，有护盾时移除障碍并加分）
    /// </summary>
    private void OnTriggerObstacle(GameObject obj)
    {
        if (!playerFlags.isShield)
        {
            healthy.HasHit(1.5f);
            CameraFollowSc.self.EnabledPingPong = true;
            cameraEffect.CamEffect();
        }
        else
        {
            DisableObstacleWithSmoke(obj);
            DynamicData.RunScore += 50;
        }
    }

    /// <summary>
    /// 护盾直接炸飞宝箱
    /// </summary>
    private void DisableObstacleWithSmoke(GameObject obstacle)
    {
        obstacle.SetActive(false);
    }
}
