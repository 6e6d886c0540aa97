/*
 * Moves an object at a fixed height above the track. It starts above the player and follows the
 * nodes of the player's current ground, then of each next ground, and despawns when no next ground
 * exists. Each ground gets a new CurvePath built from the object's current ground-level point and
 * that ground's remaining nodes.
 */
using ZPStudio;
using UnityEngine;

public class FlyAlongGround : MonoBehaviour
{
    public float moveSpeed = 0;
    /// <summary>
    /// 变换对象
    /// </summary>
    private Transform Trans;
    private Vector3 mFixedOffset;
    private Ground curGround;
    private CurvePath mPath;
    private float lifeTime;

    void Awake()
    {
        Trans = transform;
        mFixedOffset = 2.0f * Vector3.up;
    }

    void OnEnable()
    {
        Trans.position = PlayerControl.Instance.trans.position + mFixedOffset;
        UpdateGround(PlayerControl.Instance.CurrentTrackInfo.curGround,
                    Trans.position - mFixedOffset);
    }

    private void UpdateGround(Ground ground, Vector3 firstPos)
    {
        curGround = ground;
        if (null == curGround) return;
        int nearstIndex = Utils.GetSegment(curGround, Trans.position, 0);
        // The first entry takes the place of node nearstIndex. Example: 6 nodes with nearest
        // segment 2 give 4 points: the start point, then nodes 3, 4 and 5.
        Vector3[] wayPoints = new Vector3[curGround.trackNode.Length - nearstIndex];
        wayPoints[0] = firstPos;
        for (int i = nearstIndex + 1; i < curGround.trackNode.Length; i++)
        {
            wayPoints[i - nearstIndex] = curGround.trackNode[i].position;
        }
        lifeTime = 0;
        // The duration uses the straight-line distance from the first point to the last, not the
        // summed lengths of the node segments.
        float handleTime = Vector3.Distance(wayPoints[wayPoints.Length - 1],
            wayPoints[0]) / moveSpeed;
        mPath = new CurvePath(handleTime, wayPoints,
            AnimationCurve.Linear(0, 1, 1, 1));
    }

    public void LateUpdate()
    {
        if (null == curGround) return;
        lifeTime += Time.deltaTime;
        // The path is stored at ground level, so the height offset is added back on every frame.
        Trans.position = mPath.GetPositionAtTime(lifeTime) + mFixedOffset;
        if (mPath.IsOver(lifeTime))
        {
            if (curGround.nextGround)
            {
                UpdateGround(curGround.nextGround,
                    Trans.position - mFixedOffset);
            }
            else
            {
                // Reached after the path on the last linked ground ends.
                LTPoolManager.Instance.Despawn(gameObject, 0);
            }
        }
    }
}
