/*
 * Turns screen taps into bullets and tracks each bullet it fires until that bullet reports it can
 * be recycled. EnemySelected drops taps that land on UI. It then raycasts from the follow camera
 * to an enemy, the ground or a fixed depth, asks the bullet factory for a bullet and records it.
 * UpdateBullet, driven from elsewhere, sweeps the list and hands finished bullets back to the pool
 * through RecycleBullet.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BulletManager : MonoBehaviour 
{
    public static BulletManager instance;
    public Transform shootPoint;
    public float frequency;
    public float minShootDistance;
    public float maxShootDistance;

    private GraphicRaycaster curGraphicRaycaster;
    private List<Bullet> bulletList = new List<Bullet>();
    public float offset = 1f;
    public float minShiftDistance = 20f;
    public float depth = 50f;
    private List<RaycastResult> uiTouchList = new List<RaycastResult>();
    
    private void Awake()
    {
        instance = this;        
        curGraphicRaycaster = FindObjectOfType(typeof(GraphicRaycaster)) as GraphicRaycaster;
    }
    
    public void UpdateBullet()
    {
        for (int i = 0; i < bulletList.Count; i++)
        {
            if (bulletList[i].IsCanRecycle())
            {
                RecycleBullet(bulletList[i]);
                // Step back because Remove shifts the next bullet into slot i; without this it
                // would be skipped on this pass.
                i--;
            }
        }
    }

    private bool CheckGuiRaycastObjects()
    {
        uiTouchList.Clear();

        PointerEventData tempPointerData = new PointerEventData(EventSystem.current);
        tempPointerData.pressPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        tempPointerData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        if (curGraphicRaycaster != null)
        {
            curGraphicRaycaster.Raycast(tempPointerData, uiTouchList);
            // Hits tagged UIIgnoreInGame do not count as UI blocking the tap.
            uiTouchList.RemoveAll((o) => o.gameObject.CompareTag("UIIgnoreInGame"));    
        }
        
        return uiTouchList.Count > 0;
    }

    public void EnemySelected(Vector3 position)
    {
        if (!CameraFollow.Instance.cam.gameObject.activeSelf || Master.GameState != GameState.Running) return;

        // UI blocking is only tested on the frame the left button goes down, and the tap is only
        // dropped if both the raycaster and the EventSystem report something under the pointer.
        if (Input.GetMouseButtonDown(0) && CheckGuiRaycastObjects())
        {
            if (EventSystem.current.IsPointerOverGameObject()) return;
        }
        
        EnemyBase enemy = null;
        Vector3 targetPosition = Vector3.zero;

        Ray ray = CameraFollow.Instance.cam.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 300, 1 << LayerManager.Instance.EnemyLayer))
        {
            // The parent lookup lets a hit on any child collider resolve to the enemy root; an
            // enemy-layer hit without EnemyBase leaves no target, and the ground ray is not tried
            // in that case.
            EnemyBase curEnemy = hit.collider.GetComponentInParent<EnemyBase>();

            if (curEnemy != null)
            {
                enemy = curEnemy;
                targetPosition = hit.point;
            }
        }
        else
        {
            RaycastHit hitGround;
            if (Physics.Raycast(ray, out hitGround, 300, 1 << LayerManager.Instance.GroundLayer))
            {
                targetPosition = hitGround.point;
            }
            else
            {
                // Nothing was hit within 300 units, so aim at the point depth (default 50) units
                // in front of the camera under the tap.
                position.z = depth;
                targetPosition = CameraFollow.Instance.cam.ScreenToWorldPoint(position);
            }            
        }

        if (TutorialManager.instance.IsTutorial && TutorialManager.instance.CurTutorialEnemy != enemy)
        {
            return;
        }

        // Vector3.zero doubles as "no target", so a ground hit exactly at the world origin is also
        // dropped.
        if (null == enemy && targetPosition == Vector3.zero) return;
        Bullet bullet = BulletCreateUtils.Instance.CreateDefaultBullet(enemy, targetPosition);        
        if (bullet != null)
        {
            bulletList.Add(bullet);
            PlayerControl.Instance.ShootDirection = bullet.Direction;

            if (GameRunUI.instance != null ) GameRunUI.instance.m_tipsUI.ShowClick(position);
        }
    }

    public void AddBullet(Bullet bullet)
    {
        bulletList.Add(bullet);
    }

    public void RecycleBullet(Bullet bullet)
    {
        bulletList.Remove(bullet);
        LTPoolManager.Instance.Despawn(bullet.gameObject, 0);
    }
}
