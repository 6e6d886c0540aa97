/*
 * Lays out pickups along a spline in the editor and spawns them from a pool. Spline points are
 * child transforms passed to SetupSplineController. HideSplineController saves their local
 * positions into the required PickupSpawnGroup and destroys them, and CreateSpawnCreater and
 * ShowSpineController read those positions back and rebuild the point objects. CreateSpawn gets
 * one pooled "PickUp" object per slot and spaces the objects evenly in spline time. OnDrawGizmos
 * previews the same placement with coin icons. Placement and drawing share one spline controller
 * and one interpolator.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(PickupSpawnGroup))]
public class SpawnCreater : MonoBehaviour
{
    public Transform[] splinePoints;
    [HideInInspector]
    public GameObject[] golds;
    public Vector3[] splinePointsPos;
    private SpawnSplineController splineController = new SpawnSplineController();
    private SpawnSplineInterpolator splineInterpolator = new SpawnSplineInterpolator();
    
    [HideInInspector]
    public int goldNum = 10;
    [HideInInspector]
    public bool isHideSpline = false;
    [HideInInspector]
    public bool isCreatedGold = false;

    private int normalGoldCount = 0;

    void Awake()
    {
        if (splineController == null)
        {
            splineController = new SpawnSplineController();   
        }
        if (splineInterpolator == null)
        {
            splineInterpolator = new SpawnSplineInterpolator();
        }

        isHideSpline = false;
        isCreatedGold = false;

        // The goldNum value at wake-up is kept as the full-quality count. CreateSpawn halves this
        // value on low quality, so repeated calls don't keep shrinking it.
        normalGoldCount = goldNum;
    }

    public void SetupSplineController(Transform[] trans)
    {
        splineController.SetupSplineController(trans);
        // The interpolator needs at least two points; with zero or one point it is left as it was.
        if (trans != null && trans.Length > 1)
            splineController.Setup(true, splineInterpolator);
        splinePoints = trans;
    }

    public void HideSplineController()
    {
        if (splinePoints != null)
        {
            // Stores local positions, so the saved shape moves with this object;
            // ShowSpineController restores them as local positions.
            splinePointsPos = new Vector3[splinePoints.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                splinePointsPos[i] = splinePoints[i].localPosition;
            }
            PickupSpawnGroup psg = GetComponent<PickupSpawnGroup>();
            // Copies into a fresh array so PickupSpawnGroup holds its own values.
            psg.splinePointsPos = new Vector3[splinePointsPos.Length];
            for (int i = 0; i < psg.splinePointsPos.Length; i++)
            {
                psg.splinePointsPos[i] = splinePointsPos[i];   
            }

            // This destroys the point objects, so their positions must be copied first.
            ClearSplineController();
        }

        isHideSpline = true;
        splineController.drawGizmos = false;
    }

    public void CreateSpawnCreater()
    {
        PickupSpawnGroup psg = GetComponent<PickupSpawnGroup>();
        // Reads back what HideSplineController saved; goldNum follows the group's stored position
        // count.
        splinePointsPos = new Vector3[psg.splinePointsPos.Length];
        for (int i = 0; i < splinePointsPos.Length; i++)
        {
            splinePointsPos[i] = psg.splinePointsPos[i];   
        }
        goldNum = psg.position.Length;
    }

    public void ShowSpineController()
    {
        if (splinePointsPos != null)
        {
            splinePoints = new Transform[splinePointsPos.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                // Each saved position becomes a new child named point_0, point_1 and so on, with
                // identity rotation.
                GameObject go = new GameObject();
                go.name = "point_" + i;
                go.transform.parent = this.transform;
                go.transform.localPosition = splinePointsPos[i];
                go.transform.localRotation = Quaternion.identity;

                splinePoints[i] = go.transform;
            }
            // Rebinds the controller so the rebuilt points drive the curve.
            SetupSplineController(splinePoints);
        }
      
        isHideSpline = false;
        splineController.drawGizmos = true;
    }

    public void ClearSplineController()
    {
        splineController.Clear();
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }
    }

    public Transform[] GetSplinePoints()
    {
        return splinePoints;
    }

    public bool CreateSpawn()
    {
        int spawnType = GetComponent<PickupSpawnGroup>().spawnID;
        // Only spawn IDs 1 to 5 produce pickups; any other id returns false.
        if (spawnType > 0 && spawnType < 6)
        {
            if (QualityManager.isLow)
            {
                // Low quality halves the full count and rounds down: 10 becomes 5, and 7 becomes
                // 3.
                goldNum = Mathf.FloorToInt(normalGoldCount * 0.5f);
            }

            if (goldNum > 0)
            {
                ZPStudio.Logger.Info("goldNum:" + goldNum);
                golds = new GameObject[goldNum];

                Vector3 position;
                Quaternion rotation;
                // A single pickup takes this object's own pose, which also avoids the zero divisor
                // in goldNum - 1.
                if (goldNum == 1)
                {
                    position = transform.position;
                    rotation = transform.rotation;
                    golds[0] = LTPoolManager.Instance.Spawn("PickUp", spawnType, true);
                    golds[0].transform.position = position;
                    golds[0].transform.rotation = rotation;
                    golds[0].transform.parent = transform;
                }
                else
                {
                    for (int i = 0; i < goldNum; i++)
                    {
                        // t runs evenly from 0 to 1. With 5 pickups it is 0, 0.25, 0.5, 0.75 and
                        // 1, and with Duration 10 the spline times are 0, 2.5, 5, 7.5 and 10.
                        float t = i * 1.0f / (goldNum - 1);
                        position = transform.position;
                        rotation = transform.rotation;
                        // The curve is used only with three or more points; with fewer, every
                        // pickup stays at this object's pose.
                        if (splineController.mTransforms != null && splineController.mTransforms.Length > 2)
                        {
                            position = splineController.getPointAtTime(t * splineController.Duration);
                            rotation = splineController.GetQuaternionAtTime(t * splineController.Duration);
                        }
                        golds[i] = LTPoolManager.Instance.Spawn("PickUp", spawnType, true);
                        golds[i].transform.position = position;
                        golds[i].transform.rotation = rotation;
                        // Pickups are parented here, so the child loop in ClearSpawns also removes
                        // them.
                        golds[i].transform.parent = transform;
                    }
                }
                isCreatedGold = true;
                return true;
            }
          
        }
        return false;
    }

    public Transform[] GetGolds()
    {
        int childCount = transform.childCount;
        Transform[] goldTs = new Transform[childCount];
        for (int i = 0; i < childCount; i++)
        {
            // Looks up children named Gold1 to GoldN, where N is the child count; a name that
            // isn't found leaves null in its slot.
            goldTs[i] = transform.FindChild("Gold" + (i + 1));
        }

        return goldTs;
    }

    public void ClearSpawns()
    {
        if (golds != null)
        {
            for (int i = 0; i < golds.Length; i++)
            {
                if (golds[i] != null)
                    DestroyImmediate(golds[i].gameObject);
            }
            golds = null;
        }

        // Removes every remaining child, including spline point objects, which is why splinePoints
        // is dropped next.
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
        // The controller still holds the old transforms until ClearSplineController runs.
        splinePoints = null;
        
        isCreatedGold = false;
    }

    public void Clear()
    {
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }
        if (splinePointsPos != null)
            splinePointsPos = null;
        // Runs after the points are destroyed. ClearSplineController then only empties the
        // controller, because splinePoints is already null.
        ClearSpawns();
        ClearSplineController();
    }

    void OnDrawGizmos()
    {
        if (isHideSpline)
            return;
       
        if (splinePoints != null && splinePoints.Length > 0)
        {
             // The preview rebuilds the interpolator from the live points on each draw, so moving
             // a point updates the curve.
             if (splinePoints.Length > 1)
             {
		        splineController.SetupSplineController(splinePoints);
                splineController.Setup(true,splineInterpolator);
		     }
       
            // As in CreateSpawn, one coin is drawn at this object's position. Unlike CreateSpawn,
            // the preview uses the curve from two points up.
            if (goldNum == 1)
            {
                Gizmos.DrawIcon(transform.position,"coin.png",true);
            }
            else
            {
                for (int i = 0; i < goldNum; i++)
                {
                    float t = i * 1.0f / (goldNum - 1);
                    Vector3 position = transform.position;
              
                    if (splinePoints.Length > 1)
                    {
                        position = splineController.getPointAtTime(t * splineController.Duration);
                    }

                    Gizmos.DrawIcon(position,"coin.png",true);
                }
            }
            
            splineController.OnDrawGizmos();
        }
    }
}
