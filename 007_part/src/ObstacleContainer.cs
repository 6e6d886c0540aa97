/*
 * Runs one obstacle container through Deserialize, Init, waiting and moving. Deserialize copies
 * saved settings onto the transform, the box collider and the movement attributes. Init resets
 * state and sets up the attribute for the current type. Update then waits for activation before
 * handing each frame to that attribute. Serialized writes the settings back into a new
 * ObstacleContainerFieldInfo. Nothing moves and nothing activates until Init has run.
 */
using UnityEngine;

/// <summary>
/// Carries obstacles of an obstacle group as one piece. A 移动 container moves itself from
/// moveStart to moveEnd; a 曲线 container moves its Child along a spline. It starts when the player
/// comes within activeDistance (距离激活), enters its trigger box (触发器激活) or on Activate
/// (代码激活 and 关键帧激活). While Enabled is false (its box turned off, e.g. by an EnemyContainer
/// until its enemies are out) it does not start.
/// </summary>
public class ObstacleContainer : MonoBehaviour
{
    /// <summary>
    /// The members take their values from ObstacleContainerType, so the casts in Deserialize and
    /// Serialized map each kind to the same kind.
    /// </summary>
    public enum ContainerType
    {
        移动 = ObstacleContainerType.两点移动,
        曲线 = ObstacleContainerType.曲线移动,
    }

    public int containerId;
    public ContainerType type = ContainerType.移动;
    public ActiveType activeType = ActiveType.距离激活;
    public float activeDistance = 50f;
    public bool openDistanceMode;
    public MoveObstacleAttribute moveObstacleAttribute = new MoveObstacleAttribute();
    public SplineObstacleAttribute splineObstacleAttribute = new SplineObstacleAttribute();

    [HideInInspector]
    public Transform Child;

    private bool isActive;
    private bool isInit;

    /// <summary>
    /// A container with no Collider counts as enabled and ignores attempts to disable it; with a
    /// Collider, this reads and sets that collider's enabled flag.
    /// </summary>
    public bool Enabled
    {
        get
        {
            Collider box = GetComponent<Collider>();
            return box == null || box.enabled;
        }
        set
        {
            Collider box = GetComponent<Collider>();
            if (box != null) box.enabled = value;
        }
    }

    public void Init()
    {
        isActive = false;
        isInit = true;
        if (type == ContainerType.移动)
        {
            moveObstacleAttribute.Init(transform);
        }
        else
        {
            // The spline attribute is set up with Child, so Child must exist first;
            // AddChildInSplineMode creates it only when it is missing.
            AddChildInSplineMode();
            splineObstacleAttribute.Init(transform, Child);
        }
    }

    public void AddChildInSplineMode()
    {
        if (Child == null)
        {
            Child = new GameObject("Child").transform;
            Child.parent = transform;
            Child.localPosition = Vector3.zero;
            Child.localRotation = Quaternion.identity;
            Child.localScale = Vector3.one;
        }
    }

    public void Activate()
    {
        // Calls before Init or after the first activation do nothing, so the spline is reset once
        // per Init.
        if (!isInit || isActive) return;
        isActive = true;
        if (type == ContainerType.曲线)
        {
            splineObstacleAttribute.Reset();
        }
    }

    void Update()
    {
        if (!isInit) return;
        if (!isActive)
        {
            // Only distance mode checks Enabled and the player here; trigger mode relies on
            // OnTriggerEnter, which Unity does not raise for a disabled collider.
            if (activeType == ActiveType.距离激活 && Enabled && PlayerControl.Instance != null)
            {
                Vector3 offset = transform.position - PlayerControl.Instance.trans.position;
                // Comparing squared lengths avoids a square root. With activeDistance 50 the bound
                // is 2500, so an offset of (30, 0, 40), whose squared length is exactly 2500, is
                // not yet close enough.
                if (offset.sqrMagnitude < activeDistance * activeDistance)
                {
                    Activate();
                }
            }
            // The frame in which a waiting container activates does no movement; movement starts
            // on the next Update.
            return;
        }
        if (type == ContainerType.移动)
        {
            moveObstacleAttribute.Update();
        }
        else
        {
            splineObstacleAttribute.Update();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (activeType == ActiveType.触发器激活 && other.CompareTag("Player"))
        {
            Activate();
        }
    }

    public void Deserialize(ObstacleContainerFieldInfo info)
    {
        containerId = info.containerId;
        type = (ContainerType)info.type;
        transform.localPosition = info.localPosition;
        transform.localRotation = info.localRotation;
        transform.localScale = info.localScale;
        // Center and size are applied only to a BoxCollider, while Enabled works with any
        // Collider.
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            box.center = info.center;
            box.size = info.size;
        }
        activeType = info.activeType;
        activeDistance = info.activeDistance;
        openDistanceMode = info.openDistanceMode;
        // The two-point attribute always reads the info; the spline attribute reads it only for a
        // spline container.
        moveObstacleAttribute.Deserialize(info);
        if (type == ContainerType.曲线)
        {
            splineObstacleAttribute.Deserialize(info, transform);
        }
    }

    public ObstacleContainerFieldInfo Serialized()
    {
        ObstacleContainerFieldInfo info = new ObstacleContainerFieldInfo();
        info.containerId = containerId;
        info.type = (ObstacleContainerType)type;
        info.localPosition = transform.localPosition;
        info.localRotation = transform.localRotation;
        info.localScale = transform.localScale;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            info.center = box.center;
            info.size = box.size;
        }
        info.activeType = activeType;
        info.activeDistance = activeDistance;
        info.openDistanceMode = openDistanceMode;
        // After the two-point attribute writes into info, a spline container overwrites moveSpeed
        // and isLoop with its spline values. AutoClose and the node arrays come from the spline
        // attribute for both types.
        moveObstacleAttribute.Serialize(info);
        if (type == ContainerType.曲线)
        {
            info.moveSpeed = splineObstacleAttribute.speed;
            info.isLoop = splineObstacleAttribute.isLoop;
        }
        info.AutoClose = splineObstacleAttribute.AutoClose;
        Transform[] nodes = splineObstacleAttribute.mTransforms;
        // Null mTransforms gives empty arrays. With three nodes, both arrays get length 3, and
        // index i holds node i's local position and rotation.
        int count = nodes == null ? 0 : nodes.Length;
        info.splineNodePos = new Vector3[count];
        info.splineNodeRot = new Quaternion[count];
        for (int i = 0; i < count; i++)
        {
            info.splineNodePos[i] = nodes[i].localPosition;
            info.splineNodeRot[i] = nodes[i].localRotation;
        }
        return info;
    }
}
