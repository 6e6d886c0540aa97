using UnityEngine;

/// <summary>
/// A runner's movement flags, timers and tuning, its lane and its shields. It sits beside the
/// runner's CharacterControl and movement states.
/// </summary>
public class Character : MonoBehaviour
{
    /// <summary>
    /// Lane: -1 left, 0 middle, 1 right.
    /// </summary>
    public int trackId;

    public bool isCanShift = true;
    public bool isCanControl = true;

    public bool isJump;
    public float jumpTime;
    public float jump_y;
    public float cur_y;

    public bool isRoll;
    public float rollTime;
    public float MaxRollTime = 0.8f;

    public bool isFall;
    public bool isRide;
    public bool isClimp;
    public bool isBounce;
    public bool isShot;

    public bool isFly;
    public float flySpeed = 30f;
    public float flyHeight = 6f;
    public float flySpeedMultiplier = 1.5f;

    /// <summary>
    /// A boost runs toward MaxSpeed (or MinSpeed when it slows) for MaxAccTime seconds.
    /// </summary>
    public bool isAcc;
    public bool isAccUp;
    public float acceleratorTime;
    public float MaxAccTime = 3f;
    public float MaxSpeed = 40f;
    public float MinSpeed = 10f;
    public float AccSpeedDamp = 3f;
    public float DecSpeedDamp = 2f;

    public bool isDriverTiger;
    public bool isShipEat;
    public bool isShipFire;

    public bool isInvicinble;
    public bool isShield;
    /// <summary>
    /// Charges of a shield picked up in the run and of the role's own shield; a hit takes the
    /// picked-up one first.
    /// </summary>
    public int shieldItemCount;
    public int shieldRemainCount;

    public TurnDir turnInput = TurnDir.None;

    public Healthy healthy;
    public CharacterController characterController;

    private CharacterControl m_control;

    void Awake()
    {
        if (healthy == null)
        {
            healthy = GetComponentInChildren<Healthy>(true);
        }
        if (characterController == null)
        {
            characterController = GetComponent<CharacterController>();
        }
        m_control = GetComponent<CharacterControl>();
    }

    public void SetTurnInput(TurnDir dir)
    {
        turnInput = dir;
    }

    /// <summary>
    /// Asks for the neighbouring lane on that side (dir -1 left, 1 right); the outer lanes are the
    /// last, so a turn past them keeps the lane.
    /// </summary>
    public void ChangeTrack(int dir)
    {
        int target = Mathf.Clamp(trackId + dir, -1, 1);
        GameEventDispatcher.dispatcherEvent(this, new CharacterChangeTrackEvent(m_control, target));
    }

    /// <summary>
    /// Spends one shield charge and returns the charges left.
    /// </summary>
    public int ReduceShieldCount()
    {
        if (shieldItemCount > 0)
        {
            shieldItemCount--;
        }
        else if (shieldRemainCount > 0)
        {
            shieldRemainCount--;
        }
        return shieldItemCount + shieldRemainCount;
    }

    /// <summary>
    /// The stretch of the current ground's track the position is on: the segment whose line it
    /// projects onto (the nearest one when none holds it), how far along it is, and the direction
    /// of the segment after it, on the next ground past the last one.
    /// </summary>
    public TrackInfo GetMoveDirection(Vector3 position)
    {
        TrackInfo info = new TrackInfo();
        Ground ground = GroundManager.instance != null ? GroundManager.instance.curGround : null;
        if (ground == null || ground.trackNode == null || ground.trackNode.Length < 2)
        {
            return info;
        }

        Transform[] nodes = ground.trackNode;
        int best = 0;
        float bestDistance = float.MaxValue;
        for (int i = 0; i < nodes.Length - 1; i++)
        {
            Vector3 a = nodes[i].position;
            Vector3 b = nodes[i + 1].position;
            float t = Mathf.Clamp01(DortanorMathUtil.PointToLine(a, b, position));
            float distance = Vector3.Distance(position, a + (b - a) * t);
            if (distance < bestDistance)
            {
                bestDistance = distance;
                best = i;
            }
        }

        info.id = best;
        info.start = nodes[best].position;
        info.end = nodes[best + 1].position;
        info.direct = (info.end - info.start).normalized;
        info.percent = Mathf.Clamp01(DortanorMathUtil.PointToLine(info.start, info.end, position));
        if (best + 2 < nodes.Length)
        {
            info.nextDirect = (nodes[best + 2].position - info.end).normalized;
        }
        else if (ground.nextGround != null && ground.nextGround.trackNode != null && ground.nextGround.trackNode.Length >= 2)
        {
            Transform[] next = ground.nextGround.trackNode;
            info.nextDirect = (next[1].position - next[0].position).normalized;
        }
        else
        {
            info.nextDirect = info.direct;
        }
        return info;
    }
}
