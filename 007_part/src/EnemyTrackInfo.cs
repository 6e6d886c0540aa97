/*
 * Stores an enemy's place on the track: its ground piece, that ground's node transforms, the
 * segment index and the distance along that segment, plus the segment's cached start, direction
 * and length. Clone copies another record's values into this one. The subtraction operator gives a
 * signed distance along the track between two records on the same or adjacent grounds, and
 * float.MaxValue for any other pair.
 */
using UnityEngine;

//基础敌人类-追逐赛道所需数据
public class EnemyTrackInfo
{
    public Ground curGround;            //所在地面实例
    public Transform[] curGroundNodes;  //所在地面节点
    public TrackIndexAndOffset trackPoint = new TrackIndexAndOffset();//赛道索引对象
    public Vector3 start;               //所在线段起始位置
    public Vector3 moveDir;             //移动方向 start->end;
    public float wayPointDis;           //所在线段长度

    /// <summary>
    /// The index and offset are copied field by field, so this record keeps its own
    /// TrackIndexAndOffset object, while curGroundNodes still points to the same array.
    /// </summary>
    public void Clone(EnemyTrackInfo trackInfo)
    {
        trackPoint.curIndex = trackInfo.trackPoint.curIndex;
        trackPoint.deltaDistance = trackInfo.trackPoint.deltaDistance;
        this.curGround = trackInfo.curGround;
        this.curGroundNodes = trackInfo.curGroundNodes;
        this.start = trackInfo.start;
        this.moveDir = trackInfo.moveDir;
        this.wayPointDis = trackInfo.wayPointDis;
    }

    /// <summary>
    /// 计算t1和t2之间的赛道距离
    /// t1在t2后面返回负值，在前面返回正值，不相邻返回float.MaxValue
    /// </summary>
    /// <param name="t1">参考值</param>
    /// <param name="t2">目标值</param>
    /// <returns></returns>
    public static float operator -(EnemyTrackInfo t1, EnemyTrackInfo t2)
    {
        float dis = 0;
        if (t1.curGround == t2.curGround)
        {//地面一致
            if (t1.trackPoint.curIndex == t2.trackPoint.curIndex)
            {
                // Same segment: with t1 at delta 4 and t2 at delta 1 the result is 3, so t1 is
                // ahead.
                dis = t1.trackPoint.deltaDistance - t2.trackPoint.deltaDistance;
            }
            else if (t1.trackPoint.curIndex < t2.trackPoint.curIndex)
            {//t1在t2的 后面
                // Example: t1 on segment 2 at delta 1 with wayPointDis 5, and t2 on segment 4 at
                // delta 2, gives -(5 - 1 + 2) = -6; the loop then subtracts the length of segment
                // 3.
                dis -= t1.wayPointDis - t1.trackPoint.deltaDistance + t2.trackPoint.deltaDistance;
                // Segment i runs from node i to node i + 1, so this covers only the whole segments
                // that lie strictly between the two.
                for (int i = t1.trackPoint.curIndex + 1; i < t2.trackPoint.curIndex; ++i)
                {
                    dis -= Vector3.Distance(t1.curGroundNodes[i].position, t1.curGroundNodes[i + 1].position);
                }
            }
            else
            {//t2在t1的 后面
                // Mirror of the case above with the roles swapped, so the sum stays positive
                // because t1 is ahead.
                dis += t2.wayPointDis - t2.trackPoint.deltaDistance + t1.trackPoint.deltaDistance;
                for (int i = t2.trackPoint.curIndex + 1; i < t1.trackPoint.curIndex; ++i)
                {
                    dis += Vector3.Distance(t1.curGroundNodes[i].position, t1.curGroundNodes[i + 1].position);
                }
            }
        }
        else if (t1.curGround.preGround == t2.curGround)
        {//t1的前一块地面是t2
            // t2's leftover on its segment, then the rest of t2's ground, then t1's ground from
            // node 0 up to t1's segment. No distance is added between the last node of t2's ground
            // and the first node of t1's.
            dis += t2.wayPointDis - t2.trackPoint.deltaDistance + t1.trackPoint.deltaDistance;
            // Stops at Length - 1 because each step reads node i + 1.
            for (int i = t2.trackPoint.curIndex + 1; i < t2.curGroundNodes.Length - 1; ++i)
            {
                dis += Vector3.Distance(t2.curGroundNodes[i].position, t2.curGroundNodes[i + 1].position);
            }
            for (int i = 0; i < t1.trackPoint.curIndex; ++i)
            {
                dis += Vector3.Distance(t1.curGroundNodes[i].position, t1.curGroundNodes[i + 1].position);
            }
        }
        else if (t1.curGround.nextGround == t2.curGround)
        {//t1的下一块地面是t2
            // Mirror of the previous-ground case, negative because t1 is behind on the earlier
            // ground.
            dis -= t1.wayPointDis - t1.trackPoint.deltaDistance + t2.trackPoint.deltaDistance;
            for (int i = t1.trackPoint.curIndex + 1; i < t1.curGroundNodes.Length - 1; ++i)
            {
                dis -= Vector3.Distance(t1.curGroundNodes[i].position, t1.curGroundNodes[i + 1].position);
            }
            for (int i = 0; i < t2.trackPoint.curIndex; ++i)
            {
                dis -= Vector3.Distance(t2.curGroundNodes[i].position, t2.curGroundNodes[i + 1].position);
            }
        }
        else
        {
            // Grounds that are not equal or directly linked give float.MaxValue, so callers must
            // test for it before treating the result as a distance.
            dis = float.MaxValue;
        }
        return dis;
    }
}
