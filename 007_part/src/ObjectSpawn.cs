/*
 * Places pooled obstacles of one type at stored local positions, rotations and scales under this
 * object, and later returns them to the pool. Both spawning and despawning run as coroutines, one
 * object per frame. In the editor, GetObjectTransform captures hand-placed children into the
 * arrays and then deletes them. CreateObjectInEdit rebuilds those children from the arrays so they
 * can be edited again. At runtime, CreateObject fills the objects array and DestroySpawn later
 * returns those objects to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawn : MonoBehaviour
{

    public SpawnType type;
    /// <summary>
    /// Parallel arrays read by the same index, so objRotation must be at least as long as
    /// objPosition.
    /// </summary>
    public Vector3[] objPosition;                           //要生成的物体位置数组
    public Quaternion[] objRotation;                        //要生成的物体旋转角数组
    public Vector3[] objScale;                              //要生成的物体缩放大小数组
    public GameObject[] objects;                            //当前生成的物体数组

    //生成物体
    public void CreateObject()
    {
        // With no positions, objects stays null and a later DestroySpawn does nothing.
        objects = null;

        if (objPosition.Length > 0)
        {
            objects = new GameObject[objPosition.Length];
            StartCoroutine("InitObject");
        }
    }

    //初始化要使用的对象
    private IEnumerator InitObject()
    {
        for(int i = 0; i < objPosition.Length; i++)
        {
            // The pool key is "Obstacle", with the type's enum value as the sub-index.
            GameObject obj = LTPoolManager.Instance.Spawn("Obstacle", (int)type, true);
            // If the pool returns nothing, that slot in objects stays null.
            if (obj != null)
            {
                obj.transform.parent = transform;
                obj.transform.localPosition = objPosition[i];
                obj.transform.localRotation = objRotation[i];
                // A non-empty scale array supplies the scale; otherwise the object gets unit
                // scale.
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                {
                    obj.transform.localScale = objScale[i];
                } else
                {
                    obj.transform.localScale = Vector3.one;
                }
                objects[i] = obj;

                obj.SetActive(true);
            }
            // Yielding spreads spawning over frames: ten positions take ten frames.
            yield return null;
        }
    }

    //回收当前生成的物体
    public void DestroySpawn()
    {
        // Needs both a live SpawnManager and a spawned array before despawning.
        if (SpawnManager.Instance != null && objects != null)
        {
            StartCoroutine("DestroySpawnCoroutine");
        }
    }

    //逐帧把生成的物体回收到对象池
    private IEnumerator DestroySpawnCoroutine()
    {
        // Despawning also runs one object per frame, over the array captured when this coroutine
        // starts, so replacing objects does not affect it.
        GameObject[] toDespawn = objects;
        for (int i = 0; i < toDespawn.Length; i++)
        {
            LTPoolManager.Instance.Despawn(toDespawn[i]);
            yield return null;
        }
    }

    // 获取物体的子物体的转换信息
    // 这用于关卡编辑模式
    [ContextMenu("GetObjectTransform")]
    public void GetObjectTransform()
    {
        int childCount = transform.childCount;
        // Without children, the stored arrays are left untouched.
        if (childCount == 0)
            return;
        objPosition = new Vector3[childCount];
        objRotation = new Quaternion[childCount];
        objScale = new Vector3[childCount];
        for (int i = 0; i < childCount; i++)
        {
            objPosition[i] = transform.GetChild(i).localPosition;
            objRotation[i] = transform.GetChild(i).localRotation;
            objScale[i] = transform.GetChild(i).localScale;
        }

        // Children are removed only after all transforms are copied; index 0 is always taken
        // because DestroyImmediate removes the child at once.
        while(transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }

    // 生成可被编辑的物体
    public void CreateObjectInEdit()
    {
        // Existing children block rebuilding, which prevents duplicate copies on top of them.
        if (transform.childCount > 0)
            return;
        if (objPosition.Length > 0)
        {
            GameObject tempObj;
            for (int i = 0; i < objPosition.Length; i++)
            {
                // Unlike CreateObject, this spawns everything in one call and keeps no references
                // in objects.
                tempObj = LTPoolManager.Instance.Spawn("Obstacle", (int)type, true);

                tempObj.transform.parent = transform;
                tempObj.transform.localPosition = objPosition[i];
                tempObj.transform.localRotation = objRotation[i];
                if (objScale != null && objScale.Length > 0 && objScale[i] != null)
                {
                    tempObj.transform.localScale = objScale[i];
                }
                else
                {
                    tempObj.transform.localScale = Vector3.one;
                }

                tempObj.SetActive(true);
            }

        }
    }

}
