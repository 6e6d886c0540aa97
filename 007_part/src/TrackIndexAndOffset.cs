/*
 * Serializable track position data: a grid index with a distance offset, and a track segment's
 * endpoints, directions, progress percentage and unique id.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TrackIndexAndOffset
{
    [UniName("道路网格索引", false, enable = false)]
	public int curIndex;      //道路索引
    [UniName("道路网格增量", false, enable = false)]
	public float deltaDistance;  //道路偏差

    /// <summary>
    /// Overwrites this instance's fields from data, which must not be null.
    /// </summary>
    public void Clone(TrackIndexAndOffset data)
    {
        curIndex = data.curIndex;
        deltaDistance = data.deltaDistance;
    }
}

[Serializable]
public class TrackInfo
{
    public Vector3 start;
    public Vector3 end;
    public Vector3 direct;
    public Vector3 nextDirect; //当前轨道的下一个轨道方向
    public float percent;   //当前轨道的距离百分比
    public int id;          //轨道唯一标识
}
