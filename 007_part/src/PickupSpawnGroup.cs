using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of pickups in an obstacle group, at local positions under this object (laid by hand or
/// along a SpawnCreater spline in the editor). ObstacleGroup shows it once the player is near
/// StartPickupPosition, unless it waits for a trigger (isTriggerCreate), and hides what is left at
/// the end of the pass. spawnType and the fruit fields are kept for the level data.
/// </summary>
public class PickupSpawnGroup : MonoBehaviour
{
    public int containerId;
    public SpawnGroupType spawnGroupType = SpawnGroupType.手动;
    public Vector3[] position = new Vector3[0];
    public SpawnType spawnType = SpawnType.Gold;
    public int spawnID = 1;
    public float fruitRate;
    public bool isAllFruit;
    public int minFruitIndex;
    public int maxFruitIndex;
    public bool isTriggerCreate;
    public Vector3[] splinePointsPos = new Vector3[0];

    [HideInInspector]
    public bool isSpawned;
    [HideInInspector]
    public GameObject[] pickupArr = new GameObject[0];

    public Vector3 StartPickupPosition()
    {
        if (position != null && position.Length > 0)
        {
            return transform.TransformPoint(position[0]);
        }
        return transform.position;
    }

    public void ShowPickup()
    {
        int count = position == null ? 0 : position.Length;
        pickupArr = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject go = LTPoolManager.Instance.Spawn(LTPoolConfig.PickUp, spawnID, true);
            if (go == null) continue;
            go.transform.parent = transform;
            go.transform.localPosition = position[i];
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);
            PickupSpawn pickup = go.GetComponent<PickupSpawn>();
            if (pickup != null)
            {
                pickup.Init(true, OnPickupDestroy);
            }
            pickupArr[i] = go;
        }
    }

    private void OnPickupDestroy(PickupSpawn pickup)
    {
        int index = Array.IndexOf(pickupArr, pickup.gameObject);
        if (index >= 0)
        {
            pickupArr[index] = null;
        }
    }

    public void HidePickup(int index)
    {
        if (pickupArr == null || index < 0 || index >= pickupArr.Length) return;
        GameObject go = pickupArr[index];
        pickupArr[index] = null;
        if (go == null || go.transform.parent != transform) return;
        PickupSpawn pickup = go.GetComponent<PickupSpawn>();
        if (pickup != null)
        {
            pickup.DestroySelf();
        }
        else
        {
            LTPoolManager.Instance.Despawn(go);
        }
    }

    /// <summary>
    /// Editor bake: the pickups under this object become position, a SpawnCreater's spline points
    /// become splinePointsPos, and the objects are removed.
    /// </summary>
    public void Serialize()
    {
        List<Vector3> points = new List<Vector3>();
        List<GameObject> pickups = new List<GameObject>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.GetComponent<PickupSpawn>() != null)
            {
                points.Add(child.localPosition);
                pickups.Add(child.gameObject);
            }
        }
        if (points.Count > 0)
        {
            position = points.ToArray();
        }
        SpawnCreater creater = GetComponent<SpawnCreater>();
        if (creater != null)
        {
            spawnGroupType = SpawnGroupType.曲线;
            if (creater.GetSplinePoints() != null)
            {
                creater.HideSplineController();
            }
        }
        for (int i = 0; i < pickups.Count; i++)
        {
            DestroyImmediate(pickups[i]);
        }
    }

    /// <summary>
    /// Editor rebuild of the pickups from position, outside the pools.
    /// </summary>
    public void Deserialize()
    {
        if (position == null) return;
        for (int i = 0; i < position.Length; i++)
        {
            GameObject go = LTPoolManager.Instance.Spawn_Editor(LTPoolConfig.PickUp, spawnID);
            if (go == null) continue;
            go.transform.parent = transform;
            go.transform.localPosition = position[i];
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(true);
        }
    }
}
