/*
 * Turns a list of ObstacleMotorAttribute records into pooled obstacle objects under this
 * transform, and back again. At run time CreateObject sizes objects to the list, and a coroutine
 * spawns one obstacle per frame from the "Obstacle" pool at index (int)type, applying each
 * record's local transform and motor settings. DestroySpawn returns them to the pool, also one per
 * frame. In the editor, CreateObjectInEdit builds the children so they can be arranged, and the
 * GetObjectTransform context menu reads their layout back into objAttribute and deletes them.
 */
using ZPStudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 复杂移动障碍物产生脚本
/// </summary>
public class MoveObjectSpawn : MonoBehaviour {

    public SpawnType type;
    /// <summary>
    /// Each entry describes one obstacle, and its index matches the slot in objects that the spawn
    /// coroutine fills.
    /// </summary>
    public ObstacleMotorAttribute[] objAttribute; 
    public GameObject[] objects;

    public void CreateObject()
    {
        // Cleared first so that an empty objAttribute leaves objects null, which makes a later
        // DestroySpawn do nothing.
        objects = null;
        if (objAttribute.Length>0)
        {
            objects = new GameObject[objAttribute.Length];
            // Started by name; each entry of objects stays null until the coroutine reaches its
            // frame.
            StartCoroutine("InitObject");
        }
    }

    private IEnumerator InitObject()
    {
        for (int i = 0; i < objAttribute.Length; i++)
        {
            GameObject obj = LTPoolManager.Instance.Spawn("Obstacle", (int)type);
            obj.transform.parent = transform;
            obj.transform.localPosition = objAttribute[i].localPosition;
            obj.transform.localRotation = objAttribute[i].localRotation;
            obj.transform.localScale = objAttribute[i].localScale;
            objects[i]=obj;
            // Motor settings are copied only when the pooled object has an ObstacleMotorCS;
            // otherwise only its transform is set.
            ObstacleMotorCS obsMotor = obj.GetComponent<ObstacleMotorCS>();
            if (obsMotor!=null)
            {
                obsMotor.PointA = objAttribute[i].PointA;
                obsMotor.pointA = objAttribute[i].pointA;
                obsMotor.PointB = objAttribute[i].PointB;
                obsMotor.pointB = objAttribute[i].pointB;
                obsMotor.Speed = objAttribute[i].Speed;
                obsMotor.MinDis = objAttribute[i].MinDis;
                obsMotor.RoationSmooth = objAttribute[i].RoationSmooth;
            }
            // Activated only after its transform and motor values are in place.
            obj.SetActive(true);
            // Waits one frame per obstacle, so a list of 5 entries takes 5 frames to fill objects.
            yield return 1;
        }
    }

    public void DestroySpawn()
    {
        if(SpawnManager.Instance != null && objects !=null)
        StartCoroutine("DestroySpawnCoroutine");
    }

    private IEnumerator DestroySpawnCoroutine()
    {
        // Keeps the current array so the loop works on it even if CreateObject replaces objects
        // while the despawn is running.
        GameObject[] toDespawn = objects;
        for (int i = 0; i < toDespawn.Length; i++)
        {
            LTPoolManager.Instance.Despawn(toDespawn[i], 0);
            yield return 1;
        }
    }

    public void CreateObjectInEdit()
    {
        // Any existing child counts as already built, so calling this a second time adds nothing.
        if (transform.childCount > 0)
            return;
        for (int i = 0; i < objAttribute.Length; i++)
        {
            // Obstacles built here are neither stored in objects nor activated by this method.
            GameObject obj = LTPoolManager.Instance.Spawn("Obstacle", (int)type,true);
            obj.transform.parent = transform;
            obj.transform.localPosition = objAttribute[i].localPosition;
            obj.transform.localRotation = objAttribute[i].localRotation;
            obj.transform.localScale = objAttribute[i].localScale;

            ObstacleMotorCS obsMotor = obj.GetComponent<ObstacleMotorCS>();
            if (obsMotor != null)
            {
                obsMotor.PointA = objAttribute[i].PointA;
                obsMotor.pointA = objAttribute[i].pointA;
                obsMotor.PointB = objAttribute[i].PointB;
                obsMotor.pointB = objAttribute[i].pointB;
                obsMotor.Speed = objAttribute[i].Speed;
                obsMotor.MinDis = objAttribute[i].MinDis;
                obsMotor.RoationSmooth = objAttribute[i].RoationSmooth;
            }
        }
    }

    [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform()
    {
       int num= transform.childCount;
       // With no children, objAttribute is left as it was.
       if (num == 0)
           return;
       // Replaced as a whole: entry i mirrors child i in hierarchy order.
       objAttribute = new ObstacleMotorAttribute[num];
       for (int i = 0; i < num; i++)
       {
           Transform child = transform.GetChild(i);
           objAttribute[i] = new ObstacleMotorAttribute();
           objAttribute[i].localPosition = child.localPosition;
           objAttribute[i].localRotation = child.localRotation;
           objAttribute[i].localScale = child.localScale;

           ObstacleMotorCS obsMotor = child.gameObject.GetComponent<ObstacleMotorCS>();
           // A child without a motor keeps default motor fields in its record.
           if (obsMotor != null)
           {
               objAttribute[i].PointA = obsMotor.PointA;
               objAttribute[i].pointA = obsMotor.pointA;
               objAttribute[i].PointB = obsMotor.PointB;
               objAttribute[i].pointB = obsMotor.pointB;
               ZPStudio.Logger.Info(obsMotor.Speed.ToString());
               objAttribute[i].Speed = obsMotor.Speed;
               objAttribute[i].MinDis = obsMotor.MinDis;
               objAttribute[i].RoationSmooth = obsMotor.RoationSmooth;
           }
       }

       // DestroyImmediate removes the child from the hierarchy at once, so index 0 always holds
       // the next remaining child, and the loop ends when none are left.
       while (transform.childCount > 0)
       {
           DestroyImmediate(transform.GetChild(0).gameObject);
       }
    }
}
